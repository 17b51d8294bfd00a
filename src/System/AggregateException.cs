/*
 * Gathers several exceptions into one read-only list. Flatten recursively merges nested aggregates
 * into a single level. ToString prints the base text followed by each inner exception, each with a
 * separator line before it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace System
{
    public class AggregateException : Exception
    {
        public AggregateException(IEnumerable<Exception> innerExceptions)
        {
            // ToList copies the sequence once, so later changes to the caller's collection do not
            // change InnerExceptions; a null argument throws here.
            this.InnerExceptions = new ReadOnlyCollection<Exception>(innerExceptions.ToList());
        }

        public ReadOnlyCollection<Exception> InnerExceptions { get; private set; }

        public AggregateException Flatten()
        {
            var allInnerExceptions = new List<Exception>();

            foreach (var innerException in InnerExceptions)
            {
                var innerAggregate = innerException as AggregateException;
                if (innerAggregate != null)
                {
                    // Recursion keeps depth-first order, so A[B[x, y], z] flattens to [x, y, z].
                    allInnerExceptions.AddRange(innerAggregate.Flatten().InnerExceptions);
                }
                else
                {
                    allInnerExceptions.Add(innerException);
                }
            }
            return new AggregateException(allInnerExceptions);
        }

        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            foreach (var innerException in InnerExceptions)
            {
                // The leading "\n" plus AppendLine's own line break leaves a blank line before
                // each dashed separator.
                sb.AppendLine("\n-----------------");
                sb.AppendLine(innerException.ToString());
            }
            return sb.ToString();
        }
    }
}

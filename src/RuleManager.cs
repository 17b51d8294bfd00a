/*
 * Holds one node's rules, naming and linking each one and calling its start before adding it, then
 * passes status changes and per-frame updates to the rules in insertion order. getRuleByName
 * returns the first match because names need not be unique, and removeAllRules stops every rule
 * before clearing the list.
 */
using EducationUI;

public class RuleManager
{
	public EducationNode mainNode;

	private ExtendList<Rule> _rules;

	public RuleManager ()
	{
		_rules = new ExtendList<Rule> ();
	}

	public Rule[] rules {
		get { return _rules.ToArray; }
	}

	public void addRule (Rule rule)
	{
		addRule (rule, rule.GetType().Name);
	}

	public void addRule (Rule rule, string name)
	{
		rule.name = name;
		rule.mainNode = mainNode;
		rule.start ();
		_rules.Add (rule);
	}

	public void updateStatus (GameStatus status)
	{
		foreach (Rule rule in _rules.ToArray) {
			rule.updateStatus (status);
		}
	}

	public void update (float dt)
	{
		foreach (Rule rule in _rules.ToArray) {
			rule.update (dt);
		}
	}

	public void removeAllRules ()
	{
		foreach (Rule rule in _rules.ToArray) {
			rule.stop();
		}
		_rules.Clear ();
	}

	public void stop ()
	{
        removeAllRules ();
		mainNode = null;
	}

    public Rule getRuleByName(string name)
    {
        foreach (Rule rule in _rules.ToArray)
        {
            if (rule.name == name)
            {
                return rule;
            }
        }


        return null;
    }
		
}

/*
 * Builds the rule manager from type names: events get only ProduceRule, while the main scene also
 * gets TouchRule. Each name is resolved to a type and instantiated through DataUtils before it is
 * added.
 */
using System;

namespace EducationUI
{
		public partial class EducationNode
		{
				public RuleManager ruleMgr { get; private set; }

				private void startRule ()
				{
						ruleMgr = new RuleManager ();
						ruleMgr.mainNode = this;
			
						string[] ruleTypes = mainData.currentEventData.isEvent ? new string[]{"ProduceRule"} : new string[]{"ProduceRule", "TouchRule"};
			
						foreach (string str in ruleTypes) {
								Type type = DataUtils.getType (str);
				
								Rule rule = SingletonData<DataUtils>.Instance.getSkillActivator<Rule> (type, null);
								ruleMgr.addRule (rule);
						}
				}
		
				private void stopRule ()
				{
						ruleMgr.stop ();
				}
		}
}

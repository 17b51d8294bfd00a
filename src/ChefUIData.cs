/*
 * Builds a display-only snapshot of one chef for the UI from its ChefData and the matching object
 * config: localized title and description, a gem price from the first cost entry, and one skill
 * text row per skill the chef's skill config contains. The constructor does all the work once and
 * nothing refreshes it afterwards, so a changed ChefData needs a new ChefUIData. The rows are
 * appended in the fixed order of the checks in the constructor, and the unlock check reads the
 * live ChefData status.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One row of skill text: string1 and string2 hold the same formatted description with its size=70
/// markup rewritten to size=50 and size=140, and string3 holds the localized label, either
/// "Ability:" or "Boost:".
/// </summary>
public class ChefUISkillDesc {
	#region 技能描述
	/// <summary>
	/// 0--技能描述
	/// </summary>
	public string string1;
	/// <summary>
	/// 1--技能描述
	/// </summary>
	public string string2;
	/// <summary>
	/// 2--技能描述
	/// </summary>
	public string string3;
	#endregion 技能描述
}

	#region 厨师UI绑定数据
	//## ChefData 作为厨师数据保存使用, 该类只作为厨师UI刷新数据使用
public class ChefUIData {

	private EducationData mainData;
	public ChefData data;
	
	private int id;
	public string idString;
	public string name;
	public string desc;
	
	public double gem;
	public string gemString;

	public bool needPlayeAni;

	public ObjectConfig objectConfig;
	#region 技能
	/// <summary>
	/// Filled once in the constructor; row order follows the order of the checks there, not any
	/// order in the config, and a chef with no skills and no gold multiplier gets an empty list.
	/// </summary>
	public List<ChefUISkillDesc> skillDescs { get; private set; }
	#endregion 技能
	public ChefUIData(ChefData data, EducationData mainData) {
		
		this.mainData = mainData;
		this.data = data;
		id = data.id;
		idString = id.ToString();
		// The config key is "chef" followed by the numeric id, so id 7 looks up "chef7"; name and
		// desc below are read from this config.
		objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chef" + id);
		name = Common.LocalizedStringForKey(objectConfig.Title);
		desc = Common.LocalizedStringForKey(objectConfig.Desc);
		#region 花费
		// Only index 0 of costList is read; when that yields null, gem falls back to 0 and
		// gemString becomes "0".
		ObjectKeyCount gemObject = ListConvert.objectValue<ObjectKeyCount>(this.data.Config.costList, 0);
		//## 厨师没有花费钻石的数据
		if (gemObject != null) {
			gem = gemObject.Count;
		} else {
			gem = 0;
		}
		gemString = gem.ToString();
		#endregion 花费
		#region 技能
		skillDescs = new List<ChefUISkillDesc>();
		//## 技能--固定产出
		if (data.Config.skillConfig.containsProduceSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// The value 30 is fixed here rather than read from the skill config, as are 20 for the
			// upgrade skill and 5 for the gold plate skill.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefProduceAbilityDesc"), 30);
			// Only the literal "size=70" is rewritten; a localized string using any other size
			// keeps it unchanged in both variants.
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--下线加成
		if (data.Config.skillConfig.containsOfflineSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// addition is a fraction turned into a whole percent and truncated by the int cast, so
			// 0.25 shows 25 and 0.257 also shows 25.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefOfflineAbilityDesc"), (int)(data.Config.skillConfig.offlineSkillConfig.addition * 100));
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--购买折扣
		if (data.Config.skillConfig.containsBuySkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// The rate is negated before scaling, so a rate of -0.1 shows as 10, while a positive
			// rate would show as a negative number.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefBuyAbilityDesc"), (int)(data.Config.skillConfig.buySkillConfig.rate * -1 * 100));
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--升级折扣
		if (data.Config.skillConfig.containsUpgradeSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			string localsStr = String.Format(Common.LocalizedStringForKey("chefUpgradeAbilityDesc"), 20);
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--减少产出
		if (data.Config.skillConfig.containsProduceReduceSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// Scaled to a truncated percent like the offline skill: a rate of 0.3 shows 30.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefProduceReduceAbilityDesc"), (int)(data.Config.skillConfig.produceReduceSkillConfig.rate * 100));
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--产出金盘子
		if (data.Config.skillConfig.containsProduceGoldPlateSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// This format takes two arguments: the fixed 5 as {0} and the configured duration,
			// passed unscaled, as {1}.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefProduceGoldPlateAbilityDesc"), 5, data.Config.skillConfig.produceGoldPlateSkillConfig.duration);
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}
		//## 技能--美食爱好者
		if (data.Config.skillConfig.containsGourmetSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			string localsStr = String.Format(Common.LocalizedStringForKey("chefGourmetAbilityDesc"), data.Config.skillConfig.gourmetSkillConfig.goldenPlateCount);
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}

		//## 技能--提升转盘获取经验
		if (data.Config.skillConfig.containTurntableSkill())
		{
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// Unlike the offline bonus, this addition is passed as is, with no scaling by 100 and
			// no int cast.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefTurntableAbilityDesc"), data.Config.skillConfig.turntableSkillConfig.addition);
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}

		//## 技能--银盘子
		if (data.Config.skillConfig.containsProduceSilverPlateSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			string localsStr = String.Format(Common.LocalizedStringForKey("chefProduceSilverPlateAbilityDesc"), data.Config.skillConfig.produceSilverPlateSkillConfig.count);
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Ability:");
			skillDescs.Add(desc);
		}

		//## 技能--产出
		if (data.Config.skillConfig.containsOutputSkill()) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			// Shows the total output rather than the bonus: a rate of 0.5 becomes (0.5 + 1) * 100
			// = 150.
			string localsStr = String.Format(Common.LocalizedStringForKey("chefOutputAbilityDesc"), (int)((data.Config.skillConfig.outputSkillConfig.rate + 1) * 100));
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Boost:");
			skillDescs.Add(desc);
		}

		//## 喜爱加成
		if (data.Config.multipleGold > 0) {
			ChefUISkillDesc desc = new ChefUISkillDesc();
			string localsStr = String.Format(Common.LocalizedStringForKey("chefBoostDesc"), (int)(data.Config.multipleGold * 100));
			desc.string1 = localsStr.Replace("size=70", "size=50");
			desc.string2 = localsStr.Replace("size=70", "size=140");
			desc.string3 = Common.LocalizedStringForKey("Boost:");
			skillDescs.Add(desc);
		}
		#endregion 技能
	}

	/// <summary>
	/// Reads the live ChefData, so it tracks status changes made after construction; only a status
	/// of exactly 3 counts as unlocked.
	/// </summary>
	public bool isUnlock {
		get {
			return data.status == 3;
		}
	}

}
#endregion 厨师UI绑定数据

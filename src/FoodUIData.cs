/*
 * Display values for one food, read from EducationData. The constructor fixes the name, config and
 * popularity. updateValue must run to refresh price, gem cost and affordability before those
 * fields are shown.
 */
using UnityEngine;


public class FoodUIData
{
    private const float MaxId = 60f;

    private EducationData mainData;

	private int id;

	public string idString;
    public string name;

    public double popularityValue;

	public double priceValue;

	public double price;
	public string priceString;

    public double gem;
    public string gemString;

	public bool isShowGold;
    public bool canGoldBuy;
    public bool canGemBuy;

	public bool isShowGemBuy
    {
        get
        {
            return mainData.CheckShowGemBuy(id);
        }
    }

    public bool isShowAdBuy
    {
        get
        {
            return mainData.CheckShowAdBuy(id);
        }
    }

    public bool isUnlock
    {
        get
        {
            return id <= mainData.currentMaxId;
        }
    }

    public string lockString
    {
        get
        {
            // Unlocked foods show their unlock limit buy id; locked ones show the localized "?"
            // string.
            return isUnlock ? mainData.getUnlockLimitBuyId(id).ToString() : Common.LocalizedStringForKey("?");
        }
    }

    public ObjectConfig objectConfig;

	public FoodUIData(int foodId, EducationData mainData)
	{
		this.mainData = mainData;
        id = foodId;
		idString = foodId.ToString();
        // Scales id against MaxId to a percentage, so food 30 gives 30 / 60 * 100 = 50.
        popularityValue = id / MaxId * 100f;
        // The object key is the current event's foodKey plus the id, so "food" and 7 give "food7".
        objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(mainData.currentEventData.foodKey + id);
        name = Common.LocalizedStringForKey(objectConfig.Title);
    }

	public void updateValue()
	{
		double money = mainData.getTotalGold;
        double gemM = mainData.getTotalGem;
		price = mainData.getFoodCostByLogic(id);
        gem = mainData.getFoodCostGem(id);

		gemString = gem.ToString();
		
		canGoldBuy = price <= money;
        canGemBuy = gem <= gemM;

        // The gold price shows only for ids up to mainData.currentLimitBuyId.
        isShowGold = mainData.currentLimitBuyId >= id;

        priceString = string.Format(EducationUI.EducationNode.GoldShowString, ObjectConvert.toMPString(price));
		priceValue = id / MaxId *100f;
    }
}

using System.Collections.Generic;

/// <summary>
/// Cost lists from cost.json: {"config": {costId: [{"key": objectKey, "count": n}]}}. An id
/// without an entry costs nothing.
/// </summary>
public sealed class CostDataHandler : ConfigHandler<CostDataHandler>
{
    protected override void OnInit()
    {
        _configRelativeURL = "cost.json";
    }

    public List<ObjectKeyCount> GetCostList(int costId)
    {
        var costs = new List<ObjectKeyCount>();
        var list = DictionaryConvert.listValue(DictionaryConvert.dictionaryValue(_config, "config"), costId.ToString());
        if (list != null)
        {
            foreach (var item in list)
            {
                costs.Add(new ObjectKeyCount(ObjectConvert.toDictionary(item)));
            }
        }
        return costs;
    }

    public ObjectKeyCount GetFirstCost(int costId)
    {
        var costs = GetCostList(costId);
        return costs.Count > 0 ? costs[0] : null;
    }
}

/*
 * Owns every Unit in the scene, kept in one list per UnitGroup, and routes their creation,
 * per-frame updates and deletion. mainNode has to be set before preloadUnit or any create call,
 * because creation hands it to Unit.getUnit and the food paths read mainNode.mainData. Deletion is
 * deferred: removeFood sets deleteLater, and the next update calls deleteNow and drops the unit
 * from its list. Foods and plate fills need a free plate, meaning one that is unlocked and has no
 * fill.
 */
using System.Collections.Generic;
using System.Linq;
public class UnitManager
{
    private ExtendList<Unit>[] _units;
    public EducationUI.EducationNode mainNode;

    public UnitManager()
    {
        _units = new ExtendList<Unit>[UnitGroup.Max];
        for(int i = 0; i < UnitGroup.Max; i++)
        {
            _units[i] = new ExtendList<Unit>();
        }
    }

    public void preloadUnit()
    {
        // The table is created only here and first, so table, which reads index 0 of the Table
        // list, is the one made by the first preloadUnit call.
        createUnit(UnitGroup.Table, null);
        foreach(PlateData pd in mainNode.mainData.plateDatas)
        {
            createUnit(UnitGroup.Plate, new Dictionary<string, object>{{"data", pd}});
        }
        foreach(FoodData fd in mainNode.mainData.getFoodDatas())
        {
            createFoodByData(fd, true);
        }
    }

    public void stop()
    {
        deleteAllUnits();
        mainNode = null;
    }

    public Unit table{
        get{
            return _units[UnitGroup.Table][0];
        }
    }

    public Unit[] plates{
        get{
            return _units[UnitGroup.Plate].ToArray;
        }
    }

    public Unit[] foods{
        get{
            return _units[UnitGroup.Food].ToArray;
        }
    }

    public void update(float dt)
    {
        foreach(ExtendList<Unit> list in _units)
        {
            foreach(Unit unit in list.ToArray)
            {
                unit.update(dt);
            }
        }
        // Deletion starts only after every unit in all groups has updated, so a unit flagged
        // during another unit's update is deleted in the same call.
        foreach(ExtendList<Unit> list in _units)
        {
            bool anyDeleted = false;
            foreach(Unit unit in list.ToArray)
            {
                if(unit.deleteLater)
                {
                    unit.deleteNow();
                    anyDeleted = true;
                }
            }
            if(anyDeleted)
            {
                list.RemoveAll(x => x.deleteLater);
            }
        }
    }

    public void deleteAllUnits()
    {
        // Goes from the highest group down (plate fills, foods, plates, then the table), so units
        // placed on plates are deleted before the plates.
        for(int i = _units.Length - 1; i >= 0; i--)
        {
            ExtendList<Unit> _list = _units[i];
            foreach(Unit unit in _list.ToArray)
            {
                unit.deleteNow();
            }
            _list.Clear();
        }
    }

    Unit createUnit(int group, Dictionary<string, object> parameters, string className = null)
    {
        // An explicit className overrides the group default; for example, createNewspaper makes a
        // Newspaper unit in the PlateFill group.
        Unit instance = Unit.getUnit(mainNode, className ?? UnitGroup.ClassNames[group], parameters);
        // Set after getUnit returns, so during the creation steps group still holds its default of
        // 0.
        instance.group = group;
        _units[group].Add(instance);
        return instance;
    }

    public void createFoodByData(FoodData data, bool byData = true)
    {
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo["data"] = data;
        userInfo["byData"] = byData;
        Unit food = createUnit(UnitGroup.Food, userInfo);
    }

    public void createFoodById(int id, int source, Unit p)
    {
        // The food's data is produced and added to mainData before its unit exists; the unit
        // receives its plate through userInfo.
        FoodData data = mainNode.mainData.getNextFoodData(id, source);
        mainNode.mainData.addFood(data, source);
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo["data"] = data;
        userInfo["plate"] = p;
        Unit food =createUnit(UnitGroup.Food, userInfo);
    }

    public void removeFood(Food food)
    {
        mainNode.mainData.removeFood(food.foodData);
        // The data is removed at once, while the unit goes only on the next update.
        food.deleteLater = true;
    }

    public Unit getUnusedPlate()
    {
        foreach(Plate plate in plates)
        {
            if(plate.fillType == PlateFillType.None && plate.plateStatus == PlateStatus.Unlock)
            {
                return plate;
            }
        }
        return null;
    }

    public bool getPlateFull()
    {
        foreach(Plate plate in plates)
        {
            if(plate.fillType == PlateFillType.None && plate.plateStatus == PlateStatus.Unlock)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With no free plate, returns false and, when record is set, passes id and source to
    /// addFoodProduce instead of creating a unit.
    /// </summary>
    public bool createFoodByReward(int id, int source = 4, bool record = true)
    {
        Unit plate = getUnusedPlate();
        if(plate == null)
        {
            if(record)
            {
                mainNode.mainData.addFoodProduce(id, source);
            }
            return false;
        }
        createFoodById(id, source, plate);
        return true;
    }

    public bool createFoodByOperate(int id, int source)
    {
        Unit plate = getUnusedPlate();
        if(plate == null)
        {
            return false;
        }
        createFoodById(id, source, plate);
        return true;
    }

    public void fillFoodByOperate(int id, int source)
    {
        foreach(Plate plate in plates)
        {
            if(plate.fillType == PlateFillType.None && plate.plateStatus == PlateStatus.Unlock)
            {
                createFoodById(id, source, plate);
            }
        }
    }

    public bool createGourmet(object config)
    {
        return createPlateFill(config, UnitGroup.ClassNames[UnitGroup.PlateFill]);
    }

    public bool createNewspaper(object config)
    {
        return createPlateFill(config, "Newspaper");
    }

    public bool createPlateFill(object config, string className)
    {
        Unit plate = getUnusedPlate();
        if(plate == null)
        {
            return false;
        }
        createUnit(UnitGroup.PlateFill, new Dictionary<string, object>{{"config", config},{"plate", plate}}, className);
        return true;
    }

    /// <summary>
    /// Three stages run in order, each only while unplaced foods remain: put them on free plates,
    /// move them onto plates of already placed foods, then remove the rest. The first two stages
    /// take placed foods out of _unused, so later checks see the smaller list. In the circle trim,
    /// 5 Circle foods with maxCircle 3 set the first 2 found, in list order, to Stay.
    /// </summary>
    public void fixFoods()
    {
        List<Food> _unused = new List<Food>();
        List<Food> _used = new List<Food>();
        foreach(Food fd in foods)
        {
            if(fd.deleteLater)
            {
                continue;
            }
            if(fd.plate == null)
            {
                _unused.Add(fd);
            }
            else
            {
                _used.Add(fd);
            }
        }
        if(_unused.Count > 0)
        {
            fixFoodByPlate(_unused);
            mainNode.mainData.saveFood();
        }
        if(_unused.Count > 0)
        {
            fixFoodByFood(_unused, _used);
            mainNode.mainData.saveFood();
        }
        if(_unused.Count > 0)
        {
            _unused.ForEach(x => {removeFood(x);});
            mainNode.mainData.saveFood();
        }
        int circleCount = mainNode.mainData.getFoodCircleCount();
        int maxCircleCount = mainNode.mainData.maxCircle;
        if(circleCount > maxCircleCount)
        {
            int excess = circleCount - maxCircleCount;
            foreach(Food fd in foods)
            {
                if(excess <= 0)
                {
                    break;
                }
                if(fd.foodStatus == FoodStatus.Circle)
                {
                    fd.foodStatus = FoodStatus.Stay;
                    excess--;
                }
            }
            mainNode.mainData.saveFood();
        }
    }

    private void fixFoodByPlate(List<Food> fs)
    {
        foreach(Plate plate in plates)
        {
            if(fs.Count == 0)
            {
                break;
            }
            if(plate.plateStatus != PlateStatus.Unlock)
            {
                continue;
            }
            if(plate.fillType != PlateFillType.None)
            {
                continue;
            }
            // Takes unplaced foods from the front, one per free unlocked plate, and stops once
            // none remain.
            plate.setFood(fs[0]);
            fs.RemoveAt(0);
        }
    }

    private void fixFoodByFood(List<Food> fs, List<Food> ofs)
    {
        // Both lists are sorted by ascending id. Only unplaced foods with a higher id than the
        // lowest placed food qualify, and the i-th of them takes the plate of the i-th placed
        // food. Example: placed ids 2, 5, 9 and unplaced 1, 6, 7 put 6 on 2's plate and 7 on 5's;
        // food 1 stays unplaced and fixFoods then removes it.
        ofs.Sort((x, y) => x.foodData.id.CompareTo(y.foodData.id));
        fs.Sort((x, y) => x.foodData.id.CompareTo(y.foodData.id));
        if(ofs.Count == 0)
        {
            return;
        }
        Food firstFood = ofs[0];
        List<Food> _needFix = fs.FindAll(x => x.foodData.id > firstFood.foodData.id);
        for(int i = 0; i < _needFix.Count && i < ofs.Count; i++)
        {
            Food _newFd = _needFix[i];
            Food _oldFd = ofs[i];
            // The plate is read before removeFood flags the old food, so setFood can reuse it;
            // removing the new food from fs shrinks the caller's unused list.
            Plate plate = _oldFd.plate;
            removeFood(_oldFd);
            plate.setFood(_newFd);
            fs.Remove(_newFd);
        }
    }

}

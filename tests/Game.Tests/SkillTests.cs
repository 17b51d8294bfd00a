using EducationUI;
using Xunit;

public class SkillTests
{
    [Fact]
    public void NewDishOpensItsLidThroughItsSkills() => GameRun.Isolated(() =>
    {
        GameRun.Start("skills");
        GameRun.RunUntil(() => EducationNode.Instance.status == GameStatus.Progress, 10);
        UnitManager unitMgr = EducationNode.Instance.unitMgr;

        Assert.True(unitMgr.createFoodByOperate(1, FoodSource.Buy));
        Food food = (Food)unitMgr.foods[unitMgr.foods.Length - 1];
        Assert.Equal(1, food.foodStatus);

        // The lid plays, then waits for a tap; the tap opens it and the dish is served.
        GameRun.Wait(1.5f);
        Assert.Equal(1, food.foodStatus);
        food.node.onClick.Call();
        GameRun.Wait(1.5f);
        Assert.Equal(2, food.foodStatus);
        Assert.Equal(2, food.foodData.status);
    });
}

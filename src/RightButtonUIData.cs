/*
 * Describes one right-side button, built either from a fixed id or from a gourmet config. The
 * gourmet form derives its id from RightButtonId.Gourmet and looks up its ObjectConfig by key; the
 * fixed-id form leaves gourmetConfig and objectConfig null.
 */
using FairyGUI;

public class RightButtonUIData
{
    public RightButtonUIData(int id, EducationData mainData)
    {
        this.mainData = mainData;
        this.id = id;
        // idString is computed once, so assigning id later does not update it.
        this.idString = this.id.ToString();
        this.gourmetConfig = null;
    }

    public RightButtonUIData(GourmetConfig gourmetConfig, EducationData mainData)
    {
        this.mainData = mainData;
        this.gourmetConfig = gourmetConfig;
        // For example, a gourmetConfig.id of 5 gives id 1005 and idString "1005", and the
        // ObjectConfig key becomes "gourmet5".
        this.id = RightButtonId.Gourmet + gourmetConfig.id;
        this.idString = this.id.ToString();
        this.objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("gourmet" + gourmetConfig.id);
    }

    private EducationData mainData;
    public int id;//按钮ID
    public string idString;
    public string name;
    public string desc;
    public GourmetConfig gourmetConfig;
    public ObjectConfig objectConfig;
    public RightPlayedStatus rightPlayedStatus;
}

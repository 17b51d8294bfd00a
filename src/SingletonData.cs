/// <summary>
/// Gives each subclass T one instance, built with new T() on first Instance access. OnInit runs
/// after _instance is set, so OnInit code that reads Instance gets this same object.
/// </summary>
public class SingletonData<T> where T : SingletonData<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.OnInit();
            }
            return _instance;
        }
    }

    protected virtual void OnInit()
    {
    }
}

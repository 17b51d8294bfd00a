/// <summary>
/// An empty class; its instances carry no state or behaviour of their own.
/// </summary>
public class NSObject
{
}

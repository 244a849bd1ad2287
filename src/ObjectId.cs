/// <summary>
/// Debug switch: while isShow is set, each creature draws its id above its feet.
/// </summary>
public class ObjectId
{
    private static ObjectId single;
    public static ObjectId Instance { get { if (single == null) single = new ObjectId(); return single; } }

    public bool isShow;
}

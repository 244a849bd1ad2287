/// <summary>
/// Storage access for PointPackage records.
/// </summary>
public class PointPackageCrud : CRUD<PointPackage>
{
}

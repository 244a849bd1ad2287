/// <summary>
/// Empty subclass that binds the generic CRUD store to AlbumItem.
/// </summary>
public class AlbumItemCrud : CRUD<AlbumItem>
{
}

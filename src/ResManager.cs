using UnityEngine;

/// <summary>
/// The models of creatures and souvenirs, from the resources by their ResourceId, for the callers
/// to Instantiate. A room creature (Tsukumon/) carries its TsukumonController, movement and
/// animator; the original model (TsukumonORG/) only its animation, for the collection and the
/// endings.
/// </summary>
public class ResManager : SingletonMono<ResManager>
{
    public GameObject LoadCharacter(int resourceId)
    {
        return Load("Tsukumon/", resourceId);
    }

    public GameObject LoadCharacterORG(int resourceId)
    {
        return Load("TsukumonORG/", resourceId);
    }

    public GameObject LoadSouvenir(int resourceId)
    {
        return Load("Souvenir/", resourceId);
    }

    /// <summary>
    /// The resource is named by the id in three digits, e.g. "Tsukumon/007".
    /// </summary>
    GameObject Load(string folder, int resourceId)
    {
        return Resources.Load<GameObject>(folder + GameUtil.FormatId(resourceId));
    }
}

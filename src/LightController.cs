/*
 * Keeps a room's lighting in step with the time of day. Start restores the saved light-off flag
 * for the current room when it is night. Update then reads the time each frame and, for the
 * matching period, leaves only one of the four period light objects active and sets the ambient
 * color, pixel light count, window shaders, charcoal texture offset, camp fire, light switch and
 * entrance door. Each period's setup runs only while that period's light object is inactive, so it
 * normally acts once per change. The public time and lightOff fields are also read and changed by
 * LightOnOff.
 */
using UnityEngine;

public class LightController : SingletonMono<LightController>
{
    /// <summary>
    /// Shader property whose texture offset is switched between charcoalUVNormal and
    /// charcoalUVFire.
    /// </summary>
    public const string MAIN_TEX = "_MainTex";

    public Color moringColor;

    public GameObject morningLight;

    public Color noonColor;

    public GameObject noonLight;

    public Color eveningColor;

    public GameObject eveningLight;

    public Color nightLightOffColor;

    public Color nightLightOnColor;

    public GameObject nightLight;

    public GameObject spotLight;

    public GameObject campFire;

    public Renderer charcoalRenderer;

    public GameObject entranceDoor;

    /// <summary>
    /// Offset applied to the charcoal at night; charcoalUVNormal is used in morning, noon and
    /// evening.
    /// </summary>
    public Vector2 charcoalUVFire = new Vector2(0.5f, 0);

    public Vector2 charcoalUVNormal = new Vector2(0, 0);

    public GameObject lightSwitch;

    /// <summary>
    /// True means the room light is switched off at night; restored from config in Start and
    /// toggled by LightOnOff.
    /// </summary>
    public bool lightOff;

	public Renderer[] windows;

    /// <summary>
    /// Period being displayed; recomputed every frame except in the festival room, where the value
    /// already held is kept.
    /// </summary>
    public TimeOfDay time;

	void Start()
	{
		// The saved flag is read only at night and only for the three rooms below; otherwise
		// lightOff keeps its serialized value.
		if (TimeManager.GetTime() == TimeOfDay.NIGHT)
		{
            var value = false;
            if(Navigator.currentScene == Scene.RoomMain)
                value = SingletonMono<GameConfig>.Instance.GetBool("light_main", "off");
            else if(Navigator.currentScene == Scene.RoomKitchen)
                value = SingletonMono<GameConfig>.Instance.GetBool("light_kitchen", "off");
            else if(Navigator.currentScene == Scene.RoomEntrance)
                value = SingletonMono<GameConfig>.Instance.GetBool("light_entrance", "off");
            
            lightOff = value;
		}
	}

    void Update()
    {
        // Nothing is changed while a load is in progress.
        if (SingletonMono<LoadingHandler>.Instance.isLoading)
            return;

        // The tutorial always shows night with the light on, whatever was saved.
        if (Navigator.CurrentScene == Scene.Tutorial)
        {
            lightOff = false;
            time = TimeOfDay.NIGHT;
        }
        else if(Navigator.CurrentScene != Scene.RoomFestival)
            time = TimeManager.GetTime();

        if (time == TimeOfDay.MORNING)
        {
            // Runs only while the morning light is inactive, that is on the first frame of
            // morning; later frames skip the whole block.
            if (!morningLight.activeSelf)
            {
                QualitySettings.pixelLightCount = 0;

                if (lightSwitch != null && lightSwitch.activeSelf)
                    lightSwitch.SetActive(false);

                if (campFire != null)
                    campFire.SetActive(false);

                morningLight.SetActive(true);
                noonLight.SetActive(false);
                eveningLight.SetActive(false);
                nightLight.SetActive(false);

                spotLight.SetActive(false);

                RenderSettings.ambientLight = moringColor;

                // Windows get an unlit shader in the morning; noon and evening keep whatever
                // shader the windows already have.
                foreach (var window in windows) 
					window.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");

                // The offset is compared first so the material is written only when it differs.
                if (charcoalRenderer != null && charcoalRenderer.material.GetTextureOffset(MAIN_TEX) != charcoalUVNormal)
                    charcoalRenderer.material.SetTextureOffset(MAIN_TEX, charcoalUVNormal);

                // The entrance door object is shown only at night, and only in the entrance scene.
                if (Navigator.currentScene == Scene.RoomEntrance && entranceDoor.activeSelf)
                    entranceDoor.SetActive(false);
            }
        }
        else if (time == TimeOfDay.NOON)
        {
            if (!noonLight.activeSelf)
            {
                QualitySettings.pixelLightCount = 0;

                if (lightSwitch != null && lightSwitch.activeSelf)
                    lightSwitch.SetActive(false);

                if (campFire != null)
                    campFire.SetActive(false);

                morningLight.SetActive(false);
                noonLight.SetActive(true);
                eveningLight.SetActive(false);
                nightLight.SetActive(false);

                spotLight.SetActive(false);

                RenderSettings.ambientLight = noonColor;

                if (charcoalRenderer != null && charcoalRenderer.material.GetTextureOffset(MAIN_TEX) != charcoalUVNormal)
                    charcoalRenderer.material.SetTextureOffset(MAIN_TEX, charcoalUVNormal);

                if (Navigator.currentScene == Scene.RoomEntrance && entranceDoor.activeSelf)
                    entranceDoor.SetActive(false);
            }
        }
        else if (time == TimeOfDay.EVENING)
        {
            if (!eveningLight.activeSelf)
            {
                QualitySettings.pixelLightCount = 0;

                if (lightSwitch != null && lightSwitch.activeSelf)
                    lightSwitch.SetActive(false);

                if (campFire != null)
                    campFire.SetActive(false);

                morningLight.SetActive(false);
                noonLight.SetActive(false);
                eveningLight.SetActive(true);
                nightLight.SetActive(false);

                spotLight.SetActive(false);

                RenderSettings.ambientLight = eveningColor;

                if (charcoalRenderer != null && charcoalRenderer.material.GetTextureOffset(MAIN_TEX) != charcoalUVNormal)
                    charcoalRenderer.material.SetTextureOffset(MAIN_TEX, charcoalUVNormal);

                if (Navigator.currentScene == Scene.RoomEntrance && entranceDoor.activeSelf)
                    entranceDoor.SetActive(false);
            }
        }
        else if (time == TimeOfDay.NIGHT)
        {
            // While lightOff holds, nightLight stays inactive, so this block runs again every
            // frame; with the light on it runs once until something deactivates nightLight.
            if (!nightLight.activeSelf)
            {
                if (lightSwitch != null && !lightSwitch.activeSelf)
                    lightSwitch.SetActive(true);

                if (campFire != null)
                    campFire.SetActive(true);

                morningLight.SetActive(false);
                noonLight.SetActive(false);
                eveningLight.SetActive(false);

                // Scenes whose name contains "Ending" always use the light-on setup.
                if (lightOff && !Navigator.CurrentSceneName.Contains("Ending"))
                {
                    // This is the only case that allows one per-pixel light; every other branch
                    // sets the count to zero.
                    QualitySettings.pixelLightCount = 1;

                    nightLight.SetActive(false);

                    spotLight.SetActive(true);

                    RenderSettings.ambientLight = nightLightOffColor;

                    // Only in the main room do windows switch to a lit diffuse shader, and they
                    // keep it until the morning branch sets the unlit shader again.
                    if (ManualSingletonMono<RoomManager>.Instance.currentRoom == RoomType.ROOM_MAIN)
                    {
                        foreach (var window in windows)
                            window.material.shader = Shader.Find("Mobile/Diffuse");
                    }

                }
                else
                {
                    QualitySettings.pixelLightCount = 0;

                    nightLight.SetActive(true);

                    spotLight.SetActive(true);

                    RenderSettings.ambientLight = nightLightOnColor;
                }

                // Night always moves the charcoal to its fire offset, with the light on or off.
                if (charcoalRenderer != null && charcoalRenderer.material.GetTextureOffset(MAIN_TEX) != charcoalUVFire)
                    charcoalRenderer.material.SetTextureOffset(MAIN_TEX, charcoalUVFire);

                if (Navigator.currentScene == Scene.RoomEntrance && !entranceDoor.activeSelf)
                    entranceDoor.SetActive(true);
            }
        }
    }
}

/*
 * A click handler that, at night, flips the referenced LightController's lightOff flag. It then
 * stores the flag under the current room's key. At other times it only saves the flag unchanged.
 */
using UnityEngine;

public class LightOnOff : MonoBehaviour
{
    public LightController light;

    public UILabel lbl;

    void OnClick()
    {
        if (light.time == TimeOfDay.NIGHT)
        {
            if (!light.lightOff)
            {
                // Deactivating nightLight in both branches makes LightController.Update rerun its
                // night setup on the next frame, which applies the new flag.
                light.nightLight.SetActive(false);
                light.lightOff = true; 
            }
            else
            {
                light.nightLight.SetActive(false);
                light.lightOff = false; 
            }
        }

        // The flag is saved as "on"/"off" under the same per-room keys that LightController reads
        // at start with GetBool.
        if(Navigator.currentScene == Scene.RoomMain)
            SingletonMono<GameConfig>.Instance.Save("light_main", light.lightOff ? "on" : "off");
        else if(Navigator.currentScene == Scene.RoomKitchen)
            SingletonMono<GameConfig>.Instance.Save("light_kitchen", light.lightOff ? "on" : "off");
         else if(Navigator.currentScene == Scene.RoomEntrance)
            SingletonMono<GameConfig>.Instance.Save("light_entrance", light.lightOff ? "on" : "off");
    }
}

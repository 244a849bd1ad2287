using UnityEngine;

public class PlaySoundOnClick : MonoBehaviour {

  public Audio sound;
  void OnClick(){
    // Plays the chosen sound effect through the AudioManager singleton on each click.
    SingletonMono<AudioManager>.Instance.PlaySFX(sound, false);
  }
}

using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
  public Scene scene;

  void OnClick()
  {
    // Scenes whose enum name contains "Room" do not load while the room manager is capturing. A
    // conversation dialog shows instead.
    if (scene.ToString().Contains("Room"))
    {
      if (ManualSingletonMono<RoomManager>.Instance.IsCapturing())
      {
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("隣の部屋に移動する前に録画を止めてね", 0.25f));
      }
      else
        Navigator.LoadScene(scene);
    }
    else
    {
      Navigator.LoadScene(scene);
    }
  }
}

/*
 * Button handlers that open the FinalEnding, Ending1 or Ending2 scene.
 */
using UnityEngine;
public class UISelectEnding : MonoBehaviour
{
    public void Ending1()
    {
        Navigator.LoadScene(Scene.FinalEnding);
    }
    public void Ending2()
    {
        Navigator.LoadScene(Scene.Ending1);
    }
    public void Ending3()
    {
        Navigator.LoadScene(Scene.Ending2);
    }
   
}

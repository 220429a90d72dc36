/*
 * Per-scene navigation buttons. The four target states are set in the Unity inspector, and each
 * Option method passes one to MasterScript.EnterState. Start finds the persistent MasterScript and
 * calls SceneLoaded to stop the loading spinner. The Option methods do nothing if no MasterScript
 * was found.
 */
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.SceneManagement;

namespace AssemblyCSharp
{
public class SceneNavigation : MonoBehaviour
{
	public MasterState optionOne;
	public MasterState optionTwo;
	public MasterState optionThree;
	public MasterState optionFour;
  
  private MasterScript masterScript;

	#region MonoBehaviour
	void Start ()
	{
    masterScript = (AssemblyCSharp.MasterScript)FindObjectOfType(typeof(AssemblyCSharp.MasterScript));
    masterScript.SceneLoaded();
  }
	#endregion //MonoBehaviour
	
	public void OptionOne()
	{
    if(masterScript != null)
    {
      masterScript.EnterState(optionOne);
    }
  }

  public void OptionTwo()
  {
    if (masterScript != null)
    {
      masterScript.EnterState(optionTwo);
    }
  }

  public void OptionThree()
  {
    if (masterScript != null)
    {
      masterScript.EnterState(optionThree);
    }
  }

  public void OptionFour()
  {
    if (masterScript != null)
    {
      masterScript.EnterState(optionFour);
    }
  }
}
}

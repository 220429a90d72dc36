/*
 * Platform checks: IsOnDevice is true only on Android or iOS players, so the editor and desktop
 * builds count as not on device.
 */
using UnityEngine;
namespace AssemblyCSharp
{
  public static class PlatformHelpers
  {
    public static bool IsOnDevice()
    {
      if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
      {
        return true;
      }
      return false;
    }

    public static bool IsNotOnDevice()
    {
      return !IsOnDevice();
    }
  }
}

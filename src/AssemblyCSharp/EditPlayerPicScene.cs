using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Zenject;

namespace AssemblyCSharp
{
    /// <summary>
    /// Placeholder component; Start and Update do nothing.
    /// </summary>
    public class EditPlayerPicScene : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}

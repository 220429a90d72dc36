/*
 * Scales a UI Text up and then fades it out, and on finishing tells the scene's SpinningScene.
 * ZoomNow resets the scale to 1 and the colour to opaque white, then starts the animation. Each
 * frame, Update grows the x and y scale until it reaches ZoomLevel. Once the scale comes within 5
 * of ZoomLevel, Update also lowers alpha at 1/DissolveTime per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
	public class ZoomOut : MonoBehaviour
	{
		public float ZoomOutTime;
		public float DissolveTime;
		public float ZoomLevel;

		private bool _startDissolve;
		private Text _text;

		private bool zooming = false;

		
		// Update is called once per frame
		void Update()
		{
			if(zooming == false)
				return;

			// Example: ZoomLevel 20 and ZoomOutTime 2 give 10 scale units per second. Starting
			// from 1, the scale passes 15 after about 1.4 s, and the dissolve begins then.
			float perFrameIncrement = (ZoomLevel / ZoomOutTime) * Time.deltaTime;
			Vector3 scale = gameObject.transform.localScale;

			if(scale.x < ZoomLevel)
			{
				scale.x += perFrameIncrement;
				scale.y += perFrameIncrement;

				gameObject.transform.localScale = scale;
			}
			
			if(scale.x > (ZoomLevel - 5f))
			{
				_startDissolve = true;
			}

			if(_startDissolve)
			{
				float perFrameColorA = (1.0f / DissolveTime) * Time.deltaTime;

				// Completion is detected on the first frame that finds alpha already at or below
				// zero.
				if(_text.color.a <= 0f)
				{
					zooming = false;
					AnimFinished();
				}
				else
				{
					Color newColor = _text.color;
					newColor.a -= perFrameColorA;
					_text.color = newColor;
				}
			}
		}

		
		private void AnimFinished()
		{
			_text.enabled = false;
			SpinningScene sscene = (SpinningScene)FindObjectOfType(typeof(SpinningScene));
			sscene.RoundZoomFinished();
		}

		public void ZoomNow()
		{
			_text = gameObject.GetComponent<Text>();
			gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			_text.color = new Color(1f, 1f, 1f, 1f);
			_text.enabled = true;

			_startDissolve = false;
			zooming = true;
		}

	}

}

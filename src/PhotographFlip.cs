/*
 * Stretches a textured renderer to the screen's aspect ratio, and can set an Animator flag before
 * removing its container.
 */
using UnityEngine;


public class PhotographFlip : MonoBehaviour
{
	private Animator _animator;
	private Renderer _renderer;
	
	void Awake()
	{
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<Renderer>();
		
		var newLocalScale = transform.localScale;
		// For a 1920×1080 screen, delta is about 1.78, so x becomes y × 1.78.
		float delta = (float) Screen.width / (float) Screen.height;
		newLocalScale.x = newLocalScale.y * delta;
		transform.transform.localScale = newLocalScale;
	}
	
	/// <summary>
	/// Sets ShouldContinue, then destroys the parent, and this object with it, at the end of the
	/// frame.
	/// </summary>
	public void AnimateOut()
	{
		// animate out
		_animator.SetBool("ShouldContinue", true);
		
		// destroy the container
		Destroy(this.gameObject.transform.parent.gameObject);
	}
	
	public void SetImage(Texture2D image)
	{
		_renderer.material.mainTexture = image;
	}
}

/*
 * Rotates the object about its vertical axis every frame, with speed in degrees per second.
 */
#pragma warning disable 0168
#pragma warning disable 0219

namespace CodeStage.AntiCheat.Examples
{
	using UnityEngine;

	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)]
		public float speed = 5;

		private void Update()
		{
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}

using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// Describes an rectangular set of insets. Note that this is not a proper rectangle.
	/// </summary>
	[System.Serializable]
	public sealed class RectInset
	{
		/// <summary>
		/// Initializes and returns a new instance of RectInset with the specified set of insets.
		/// </summary>
		/// <param name="top">The inset for the side closest to the top of the screen.</param>
		/// <param name="left">The inset for the side closest to the left of the screen.</param>
		/// <param name="right">The inset for the side closest to the right of the screen.</param>
		/// <param name="bottom">The inset for the side closest to the bottom of the screen.</param>
		public RectInset(float top, float left, float right, float bottom)
		{
			this.top = top;
			this.left = left;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// Initializes and returns a new instance of RectInset that is a copy of the specified one.
		/// </summary>
		/// <param name="other">The RectInset to copy.</param>
		public RectInset(RectInset other)
		{
			// Copies field by field, so later changes to either instance do not affect the other.
			// A null argument throws.
			this.top = other.top;
			this.left = other.left;
			this.right = other.right;
			this.bottom = other.bottom;
		}

		/// <summary>
		/// Set the values for a new instance of RectInset.
		/// </summary>
		/// <param name="top">The inset for the side closest to the top of the screen.</param>
		/// <param name="left">The inset for the side closest to the left of the screen.</param>
		/// <param name="right">The inset for the side closest to the right of the screen.</param>
		/// <param name="bottom">The inset for the side closest to the bottom of the screen.</param>
		public void Set(float top, float left, float right, float bottom)
		{
			this.top = top;
			this.left = left;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// Inset a Rect with this RectInset.
		/// </summary>
		/// <param name="rectToInset">The Rect to inset.</param>
		/// <returns>The inseted Rect.</returns>
		public Rect InsetRect(Rect rectToInset)
		{
			// Setting xMin or yMin moves only that edge and keeps the opposite edge fixed. For
			// example, (0,0,100,50) with left 10, top 5, right 10 and bottom 5 gives x 10, y 5,
			// width 80, height 40. Negative insets grow the rect.
			rectToInset.xMin += left;
			// top is applied to yMin, which is the top edge only where y grows downward.
			rectToInset.yMin += top;
			rectToInset.xMax -= right;
			rectToInset.yMax -= bottom;

			// Rect is a struct, so the caller's rect is unchanged and the inset copy is returned.
			// Insets larger than the rect give a negative width or height.
			return rectToInset;
		}

		/// <summary>
		/// The inset for the side closest to the top of the screen.
		/// </summary>
		public float top;

		/// <summary>
		/// The inset for the side closest to the left of the screen.
		/// </summary>
		public float left;

		/// <summary>
		/// The inset for the side closest to the right of the screen.
		/// </summary>
		public float right;

		/// <summary>
		/// The inset for the side closest to the bottom of the screen.
		/// </summary>
		public float bottom;
	}
}

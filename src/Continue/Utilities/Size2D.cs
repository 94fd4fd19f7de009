using System;
using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// Describes an absolute size in floating point values with no position.
	/// </summary>
	[System.Serializable]
	public sealed class Size2D
	{
		/// <summary>
		/// readonly fixes only the reference. The fields stay writable on this one shared instance.
		/// </summary>
		public static readonly Size2D zero = new Size2D(0,0);

		/// <summary>
		/// Initializes a `Size2D` with the specified width and height.
		/// </summary>
		/// <param name="width">The width to use for this size.</param>
		/// <param name="height">The height to use for this size.</param>
		public Size2D(float width, float height) 
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		///   <para>Construct a new Size2D.</para>
		/// </summary>
		/// <param name="vector">Vector2 for a size's width and height.</param>
		public Size2D(Vector2 vector) 
		{
			this.width = vector.x;
			this.height = vector.y;
		}

		public Size2D(Size2D other) 
		{
			this.width = other.width;
			this.height = other.height;
		}

		/// <summary>
		///   <para>Access the width and height of the Size.</para>
		/// </summary>
		public float this[int index] 
		{
			get 
			{
				// Index 0 is width and 1 is height. Any other index throws
				// IndexOutOfRangeException.
				switch (index)
				{
				case 0:
					return this.width;
				case 1:
					return this.height;
				default:
					throw new IndexOutOfRangeException();
				}
			}
			set 
			{
				switch (index)
				{
					case 0:
						this.width = value;
						break;
					case 1:
						this.height = value;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Sets the width and height of this size.
		/// </summary>
		/// <param name="width">The new width of this size.</param>
		/// <param name="height">The new height of this size.</param>
		public void Set(float width, float height) 
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Returns a formatted string for this Size2D
		/// </summary>
		public override string ToString() 
		{
			return string.Format("[Size2D: width={0}, height={1}]", this.width, this.height);
		}

		/// <summary>
		/// Returns whether two sizes are equal.
		/// </summary>
		/// <param name="obj">Size to compare.</param>
		public override bool Equals(System.Object obj)
		{
			// If parameter is null return false.
			if (obj == null)
			{
				return false;
			}

			// If parameter cannot be cast to Size2D return false.
			Size2D s = obj as Size2D;
			// The cast to object makes this a reference check, so it does not go through the
			// overloaded == operator.
			if ((object)s == null)
			{
				return false;
			}

			// Return true if the fields match:
			return (width == s.width) && (height == s.height);
		}

		/// <summary>
		/// Returns `true` if both sizes are equal.
		/// </summary>
		/// <param name="size1">Any Size2D.</param>
		/// <param name="size2">Any Size2D.</param>
		public static bool operator ==(Size2D size1, Size2D size2)
		{
			// A null left side is handled here. A null right side reaches Equals and gives false.
			if ((object)size1 == null)
				return (object)size2 == null;
			return size1.Equals(size2);
		}

		/// <summary>
		/// Returns `true` if the sizes are not equal.
		/// </summary>
		/// <param name="size1">Any Size2D.</param>
		/// <param name="size2">Any Size2D.</param>
		public static bool operator !=(Size2D size1, Size2D size2)
		{
			return !(size1 == size2);
		}

		/// <summary>
		/// Returns a hash code to identify this Size2D.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 13;
				// unchecked lets overflow wrap instead of throwing. For example, zero hashes to
				// (13*7+0)*7+0 = 637. Changing width or height changes the hash, so an instance
				// must not change while it is used as a key.
				hash = (hash * 7) + width.GetHashCode();
				hash = (hash * 7) + height.GetHashCode();
				return hash;
			}
		}

		/// <summary>
		/// Reads the fields directly, so converting a null Size2D throws.
		/// </summary>
		public static implicit operator Vector2(Size2D s)
		{
			return new Vector2(s.width, s.height);
		}

		/// <summary>
		/// Every conversion from Vector2 creates a new instance.
		/// </summary>
		public static implicit operator Size2D(Vector2 v)
		{
			return new Size2D(v);
		}

		/// <summary>
		/// The width of the Size2D.
		/// </summary>
		public float width;
		/// <summary>
		/// The height of the Size2D.
		/// </summary>
		public float height;
	}
}

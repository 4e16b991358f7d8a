/*
 * Holds one touch point's coordinates, contact radii, rotation, force, modifier flags and pointer
 * type, with JsonProperty fixing the lowercase JSON name each member is written under.
 */
using System;
using Global.CyneRex.Json;
using CyneRex.CommandCenter;

namespace CyneRex.CommandCenter.TouchEvents
{
	[Serializable]
	public sealed class TouchData
	{
        /// <summary>
        /// Internal, so code outside this assembly must supply at least coordinates through a
        /// public constructor.
        /// </summary>
        internal TouchData() 
        {
        }

		public TouchData(float x, float y, int id, float radiusX, float radiusY, float rotationAngle, float force, EventFlags modifiers, PointerType pointerType)
        {
            X = x;
            Y = y;
            Id = id;
            RadiusX = radiusX;
            RadiusY = radiusY;
            RotationAngle = rotationAngle;
            Force = force;
            Modifiers = modifiers;
            this.PointerType = pointerType;
        }

		/// <summary>
		/// Leaves every other member at its default: zero radii, rotation, force and id, no
		/// modifier flags, and PointerType.Touch as the first enum member.
		/// </summary>
		public TouchData(float x, float y)
        {
            X = x;
            Y = y;
        }

		[JsonProperty("x")]
		public float X { get; set; }

		[JsonProperty("y")]
		public float Y { get; set; }

		[JsonProperty("radiusX")]
		public float RadiusX { get; set; }

		[JsonProperty("radiusY")]
		public float RadiusY { get; set; }

		[JsonProperty("rotationAngle")]
		public float RotationAngle { get; set; }

		[JsonProperty("force")]
		public float Force { get; set; }

		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("modifiers")]
		public EventFlags Modifiers { get; set; }

		[JsonProperty("pointerType")]
		public PointerType PointerType { get; set; }
	}
}

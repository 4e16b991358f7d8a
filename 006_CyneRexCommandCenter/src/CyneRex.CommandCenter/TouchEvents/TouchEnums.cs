using System;

namespace CyneRex.CommandCenter.TouchEvents
{
	/// <summary>
	/// Определяет тип указателя, с помощью которого инициируется событие касания
	/// </summary>
	public enum PointerType
	{
		/// <summary>
		/// Touch is implicitly 0, so it is the default for unset fields.
		/// </summary>
		Touch,
		Mouse,
		Pen,
		Eraser,
		Unknown
	}

	/// <summary>
	/// Определяет флаги для событий ввода мыши и клавиатуры
	/// </summary>
	[Flags]
	public enum EventFlags : uint
	{

		None = 0,
		CapsLockOn = 1,
		ShiftDown = 2,
		ControlDown = 4,
		AltDown = 8,
		LeftMouseButton = 16,
		MiddleMouseButton = 32,
		RightMouseButton = 64,
		CommandDown = 128,
		NumLockOn = 256,
		IsKeyPad = 512,
		IsLeft = 1024,
		IsRight = 2048
	}
}

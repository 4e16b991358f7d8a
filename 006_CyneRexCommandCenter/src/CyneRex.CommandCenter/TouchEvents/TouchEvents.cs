namespace CyneRex.CommandCenter.TouchEvents
{
	/// <summary>
	/// Определяет виды свайпов
	/// </summary>
	public enum SwipeDirection
	{
		/// <summary>
		/// The members are numbered 0–3 in declaration order, so reordering them changes their
		/// values.
		/// </summary>
		Top,
		Down,
		Left,
		Right
	}
}

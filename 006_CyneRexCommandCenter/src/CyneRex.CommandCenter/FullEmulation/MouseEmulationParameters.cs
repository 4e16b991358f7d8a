using System;
using CyneRex.CommandCenter;

namespace CyneRex.CommandCenter.FullEmulation
{
	/// <summary>
	/// Параметры для эмуляции перемещения курсора по прямой линии
	/// </summary>
	[Serializable]
	public class MouseEmulationParameters
	{
		/// <summary>
		/// Дистанция (px) между перемещениями курсора по прямой (по умолчанию). 
		/// </summary>
		public int MainLinePointDistanse { get; set; } = 5;

		/// <summary>
		/// Пауза (мс) между перемещениями курсора по прямой (по умолчанию).
		/// </summary>
		public int MainLinePause { get; set; } = 5;

		/// <summary>
		/// Вариация паузы (мс) между перемещениями курсора по прямой (по умолчанию).
		/// </summary>
		public int MainLinePauseVariance { get; set; } = 5;

		/// <summary>
		/// Часть ширины области функционального элемента, в которой будет выбрана конечная точка для выполнения действия (по умолчанию).
		/// </summary>
		public float RectangleBasePointPartW { get; set; } = 0.5f;

		/// <summary>
		/// Часть высоты области функционального элемента, в которой будет выбрана конечная точка для выполнения действия (по умолчанию).
		/// </summary>
		public float RectangleBasePointPartH { get; set; } = 0.5f;

		/// <summary>
		/// Часть ширины области функционального элемента, в которой будет выбрана конечная точка перед выполнением действия (по умолчанию).
		/// </summary>
		public float RectangleEndPointPartW { get; set; } = 0.75f;

		/// <summary>
		/// Диапазон скорости (мс) эмуляции скроллинга контента (минимум).
		/// </summary>
		public int MinScrollSpeed { get; set; } = 20;

		/// <summary>
		/// Диапазон скорости (мс) эмуляции скроллинга контента (максимум).
		/// </summary>
		public int MaxScrollSpeed { get; set; } = 20;
	}
}

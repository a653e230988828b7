using System.Drawing;

namespace TrackerGraphic
{
	/// <summary>
	/// An area whose size can be adapted.
	/// </summary>
	public interface IAdaptiveArea
	{
		/// <summary>
		/// Resizes the target area toward the given size.
		/// </summary>
		void AdaptObjectArea(Size size);
	}
}

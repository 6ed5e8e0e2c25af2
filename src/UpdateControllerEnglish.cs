/*
 * Public type with no state or behaviour beyond a parameterless constructor.
 */
namespace VelsaTo.QualityControl.UpdateManager
{
	public class UpdateControllerEnglish
	{
		public UpdateControllerEnglish()
		{
		}
	}
}

/*
 * Lets each sub-system configuration check its own settings through one Validate call.
 */
namespace Dvm
{
	/// <summary>
	/// The interface to validate configuration of sub-system
	/// </summary>
	public interface IConfigBlock
	{
		void Validate();
	}
}

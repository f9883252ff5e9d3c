/*
 * Converts experiment state to a string and restores it from one.
 */
namespace MeldaNex
{
	public interface IExperimentSerializer
	{
		string Serialize();
		void Deserialize(string data);
	}
}

/*
 * Saves experiment data and retrieves raw data, each answering through a callback.
 */
namespace MeldaNex
{
	public interface IExperimentDataAccess
	{
		void Save(string data, System.Action<bool> callback);
		void RetrieveExperimentRawData(System.Action<string> callback);
	}
}

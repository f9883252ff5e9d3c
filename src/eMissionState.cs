/// <summary>
/// A mission's state: locked, active or completed, valued 0 to 2.
/// </summary>
public enum eMissionState
{
	locked,
	active,
	completed
}

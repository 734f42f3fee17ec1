/// <summary>
/// Names the three input modes: touch, gyroscope and Cardboard.
/// </summary>
public enum TypeOfManagementControl {
	Touch,
	Gyroscope,
	Cardboard
}

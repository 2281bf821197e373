/// <summary>
/// Chooses between walking among cover points and aiming in first person.
/// </summary>
public enum PlayerMode {
	ThirdPersonController,
	FirstPersonController
}

/// <summary>
/// Three weapon choices, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum WeaponSelection {
	BASE_GUN,
	GRENADE_LAUNCHER,
	LASER_RIFLE
}

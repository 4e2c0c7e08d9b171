// The end level reads the loser that OnBulletHitPlayer stores.
public static class GameScore {
	public static int losingPlayer;
}

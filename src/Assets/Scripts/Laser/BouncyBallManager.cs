// The bouncing kinds of projectile; they fly and hit as a plain LaserManager does
[System.Serializable]
public class BouncyBallManager : LaserManager
{
}

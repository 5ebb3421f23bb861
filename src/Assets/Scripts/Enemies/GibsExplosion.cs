using System;

// Only the type of CrabEnemyAI's private _gibs field; no member of it is used.
[Serializable]
public class GibsExplosion {
}

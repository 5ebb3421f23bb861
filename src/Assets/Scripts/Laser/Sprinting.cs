// The sprint ability's buff: it speeds its player up until the sprint ends it
[System.Serializable]
public class Sprinting : Buff
{
}

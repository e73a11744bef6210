/// <summary>
/// Each name is also the name of its flag sprite.
/// </summary>
public enum Country {NP, CN, IN, BT, GB, US}

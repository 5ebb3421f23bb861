/// <summary>
/// Three hologram indexes: GreenSkull 0, RedSkull 1, ShopDollarSign 2.
/// </summary>
public enum HologramIndex {
	GreenSkull, RedSkull, ShopDollarSign
}

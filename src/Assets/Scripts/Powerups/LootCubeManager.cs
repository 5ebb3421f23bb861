/*
 * Controls a loot pickup that holds either an item or a credit amount. Its look comes from the
 * item's rarity and icon. On Start it rolls an item only if nothing was assigned beforehand, so
 * SetLootFind, SetRarity or setItem must run before Start to take effect. Either path can turn the
 * item into credits, and a Unique item adds fireworks and keeps the cube alive.
 */
using UnityEngine;

[System.Serializable]
public class LootCubeManager : Powerup {
  public RarityType rarity;
  public int itemLevel;
  protected int _credits;
  protected Item _item;
  protected Renderer _body;
  protected float LootFind;
  protected ParticleSystem _beam;

  public LootCubeManager () {
	  rarity = RarityType.Any;
	  itemLevel = 1;
  }

  public override void Awake () {
    base.Awake ();
    _body = transform.FindChild ("Body").GetComponent (typeof (Renderer)) as Renderer;
    _beam = transform.FindChild ("Beam").GetComponent (typeof (ParticleSystem)) as ParticleSystem;

    // Clones the material so the colour and decal changes affect only this cube. OnDestroy frees
    // the clone.
    Material material = Object.Instantiate (_body.sharedMaterial);
    _body.sharedMaterial = material;
  }

  public void SetLootFind (float lootFind, int ilevel) {
    LootFind = lootFind;
    itemLevel = ilevel;
  }

  public virtual void Start () {
	Randomize ();
    SetTexture ();
    _name = "Loot Cube";
  }

  protected override void DispensePowerup (Transform Player, InventoryControl inventory) {
    // If PickupItem fails and there are no credits, neither branch runs and the cube stays for a
    // later pickup. A cube holding neither is simply removed.
    if (_item != null || _credits > 0) {
      if (_item != null && inventory.PickupItem (_item)) {
        SoundManager.PlayClipAtPoint (PrefabContainer.instance.getCoinSound (), transform.position);
        Object.Destroy (gameObject);
      } else if (_credits > 0) {
        inventory.PickupCredits (_credits);
        SoundManager.PlayClipAtPoint (PrefabContainer.instance.getCoinSound (), transform.position);
        Object.Destroy (gameObject);
      }
    } else Object.Destroy (gameObject);
  }

  protected void Randomize () {
    // Runs only while the cube is empty, so calling SetRarity after an item or credits exist
    // changes nothing.
    if (_item == null && _credits == 0) {
      _item = ItemGenerator.CreateItem (rarity, LootFind, itemLevel);
      // Random.Range with integers excludes the upper bound, which gives a 1 in 4 chance.
      if (rarity == RarityType.Any && Random.Range (0, 4) == 0) ConvertToCredits ();

      Colorize ();
    }
  }

  public virtual void setItem (Item itemParam) {
    _item = itemParam;
    // Unique cubes always keep their item.
    if (rarity != RarityType.Unique && Random.Range (0, 4) == 0) ConvertToCredits ();

    Colorize ();
  }

  protected void SetTexture () {
	  if (_item == null) return;

	  _body.sharedMaterial.SetTexture ("_DecalTex", _item.getIcon ());
  }

  public void SetRarity (RarityType rar, int ilevel) {
    rarity = rar;
    itemLevel = ilevel;

    Randomize ();
  }

  protected virtual void ConvertToCredits () {
	  // For example, an item worth 15 becomes 30 credits. Because the item is cleared, the later
	  // Colorize and SetTexture calls return early, and credit cubes keep their default look.
	  _credits = _item.getValue () * 2;
	  _item = null;
  }

  public void Colorize () {
	  if (_item == null) return;

	  Color bodyColor = GUIHelper.TintByRarity (_item);
	  // The body gets the tint with zero alpha, while the beam gets the fully opaque tint.
	  bodyColor.a = 0.0f;
    _body.sharedMaterial.SetColor ("_Color", bodyColor);
    bodyColor.a = 1.0f;
    _beam.startColor = bodyColor;

    if (_item.getRarity () == RarityType.Unique) {
      AddUniqueFireworks ();
      DontDie ();
    }
  }

  protected void AddUniqueFireworks () {
    GameObject particle = SpawnManager.LocalSpawn (PrefabContainer.instance.getParticle (ParticleIndex.PurpleFireworks), transform.position, transform.rotation);
    particle.transform.parent = transform;
  }

  public void OnDestroy () {
    if (_body) Object.Destroy (_body.sharedMaterial); //The renderer on the body is this specific instance of a material, so we have to destroy it
  }
}

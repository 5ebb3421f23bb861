/*
 * Carries one hit: its amount, the sender, an owning player or building, a crit flag, a location,
 * a level, a returnable flag and a damage type. Each of the four constructors first applies the
 * same defaults and then overwrites only the fields its arguments cover. Level stays 0 and Crit
 * stays false unless a constructor sets them.
 */
using System;
using UnityEngine;

[Serializable]
public class DamagePacket {
    public float Damage;
    public int Originator;
    public int OwnerPlayer;
    public BuildingID OwnerBuilding;
    public Boolean Crit;
    public Vector3 Location;
    public int Level;
    public Boolean Returnable;
    public DamageType Type;

    /// <summary>
    /// This minimal form sets only Damage and Originator, so there is no owner, Level is 0 and Crit
    /// is false.
    /// </summary>
    public DamagePacket (float dmg, int whom) {
        // The value -1 marks no originator or owning player, and the new BuildingID means no
        // owning building.
        this.Originator = -1;
        this.OwnerPlayer = -1;
        this.OwnerBuilding = new BuildingID();
        this.Location = Vector3.zero;
        this.Returnable = true;
        this.Type = DamageType.Normal;

        this.Damage = dmg;
        this.Originator = whom;
    }

    /// <summary>
    /// This form is owned by a player, so OwnerBuilding keeps its fresh default.
    /// </summary>
    public DamagePacket (float dmg, int whoSent, int whoOwns, int level) {
        this.Originator = -1;
        this.OwnerPlayer = -1;
        this.OwnerBuilding = new BuildingID();
        this.Location = Vector3.zero;
        this.Returnable = true;
        this.Type = DamageType.Normal;

        this.Damage = dmg;
        this.Originator = whoSent;
        this.OwnerPlayer = whoOwns;
        this.Level = level;
    }

    /// <summary>
    /// This form is owned by a building, so OwnerPlayer stays -1.
    /// </summary>
    public DamagePacket (float dmg, int whoSent, BuildingID whoOwns, int level) {
        this.Originator = -1;
        this.OwnerPlayer = -1;
        this.OwnerBuilding = new BuildingID();
        this.Location = Vector3.zero;
        this.Returnable = true;
        this.Type = DamageType.Normal;

        this.Damage = dmg;
        this.Originator = whoSent;
        this.OwnerBuilding = whoOwns;
        this.Level = level;
        this.Crit = false;
    }

    /// <summary>
    /// This crit form takes no owner, so OwnerPlayer and OwnerBuilding both keep their defaults.
    /// </summary>
    public DamagePacket (float dmg, int whom, bool critical, int level) {
        this.Originator = -1;
        this.OwnerPlayer = -1;
        this.OwnerBuilding = new BuildingID();
        this.Location = Vector3.zero;
        this.Returnable = true;
        this.Type = DamageType.Normal;

        this.Damage = dmg;
        this.Originator = whom;
        this.Crit = critical;
        this.Level = level;
    }
}

/*
 * Builds the item stat tables at startup from six CSV sources: regular payloads, unique payloads,
 * weapons, unique weapons, abilities and affixes. Awake first reads six PlayerPrefs flags.
 * LoadItemValues then picks a source for each category: the built-in TextAsset, or a CSV in the
 * Mods folder under Application.dataPath when that category's flag is on and the file exists. Each
 * category loader splits the text with CSVReader.SplitCsvGrid, skips the header row and any row
 * with an empty first cell, and parses each row into a PayloadValues, or an AffixAttribute for
 * affixes. A row that throws while parsing is dropped, and the results go into the public
 * collections.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ItemValuesManager : MonoBehaviour {
	[NonSerialized]
	public static ItemValuesManager instance;
    /// <summary>
    /// Built-in CSV text used when the matching custom flag is off or the custom file is missing;
    /// LoadItemValues reads .text from these, so an unassigned one throws when its category falls
    /// back to the default.
    /// </summary>
    public TextAsset DefaultPayloadValues, DefaultUniquePayloadValues, DefaultWeaponValues, DefaultUniqueWeaponValues, DefaultAbilityValues, DefaultAffixValues;
    /// <summary>
    /// Per-category switches filled by ReadPlayerPrefs; besides choosing the source file, each one
    /// also turns on logging of every accepted row for its category.
    /// </summary>
    private Boolean _useCustomPayloads = false, _useCustomUniquePayloads = false, _useCustomWeapons = false, _useCustomUniqueWeapons = false, _useCustomAbilities = false, _useCustomAffixes = false;
    /// <summary>
    /// Payload rows in file order with no key; rebuilt from scratch on each LoadPayloadValues call.
    /// </summary>
    public List<PayloadValues> CustomPayloads = new List<PayloadValues>();
    /// <summary>
    /// Maps the string in column 0 to a List&lt;PayloadValues&gt;, one entry per row sharing that
    /// key; weapons, unique weapons and abilities below use the same shape.
    /// </summary>
    public Hashtable CustomUniquePayloads = new Hashtable();
    public Hashtable CustomWeapons = new Hashtable();
    public Hashtable CustomUniqueWeapons = new Hashtable();
    public Hashtable CustomAbilities = new Hashtable();
    /// <summary>
    /// Keyed by the boxed Affix enum value, not by the raw string, holding one AffixAttribute per
    /// affix.
    /// </summary>
    public Hashtable CustomAffixes = new Hashtable();

    public virtual void Awake () {

        // Must run before LoadItemValues, because every branch there tests the flags this sets.
        ReadPlayerPrefs();

        // Published before loading, so the instance stays set even if a loader throws partway
        // through.
        ItemValuesManager.instance = this;
        if (ItemValuesManager.instance == null)
            Debug.Log("Could not locate a ItemValuesManager object.\n" +
                      "You must have exactly one ItemValuesManager in the scene.");

        // Runs the six category loads in a fixed order; an exception from reading a custom file is
        // not caught here, so it would leave the later categories unloaded.
        LoadItemValues();
    }

    public virtual void OnApplicationQuit () {
        // Clears the static handle on quit, so code checking instance for null sees no manager
        // afterwards.
        ItemValuesManager.instance = null;
    }

    private void ReadPlayerPrefs() {
        // Each key defaults to false when absent, so without saved prefs every category uses the
        // built-in tables.
        _useCustomPayloads = PlayerPrefsX.GetBool("Use Custom Payloads", false);
        _useCustomUniquePayloads = PlayerPrefsX.GetBool("Use Custom Unique Payloads", false);
        _useCustomWeapons = PlayerPrefsX.GetBool("Use Custom Weapons", false);
        _useCustomUniqueWeapons = PlayerPrefsX.GetBool("Use Custom Unique Weapons", false);
        _useCustomAbilities = PlayerPrefsX.GetBool("Use Custom Abilities", false);
        _useCustomAffixes = PlayerPrefsX.GetBool("Use Custom Affixes", false);
    }

    private void PrintPayloadValues(PayloadValues payload) {
        // Logs one comma-joined line per entry: the first name, the numeric stats, the three enum
        // values and the special-properties text, which carries its own trailing newline when set.
        Debug.Log(payload.names[0] + "," +
                    payload.baseDamage + "," +
                    payload.damageScale + "," +
                    payload.variation + "," +
                    payload.speedRatio + "," +
                    payload.ramConsumed + "," +
                    payload.projectileType + "," +
                    payload.soundIndex + "," +
                    payload.icon + "," +
                    payload.specialProperties);
    }

    /// <summary>
    /// Each of the six blocks follows the same rule: flag off means built-in text; flag on means
    /// the named CSV in the Mods folder if it exists, else the built-in text with a log line. Only
    /// one source is parsed per category, so a custom file replaces the built-in table instead of
    /// being merged with it.
    /// </summary>
    public virtual void LoadItemValues () {
        if (!_useCustomPayloads) {
            LoadPayloadValues(DefaultPayloadValues.text);
        } else {
            // Application.dataPath points to different folders depending on the platform and on
            // editor versus built player, so the Mods folder moves with it.
            var path = Application.dataPath + "/Mods/payloads.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom payload values: " + path);

                // The whole file is read into one string and handed to the same parser as the
                // built-in TextAsset, so both must share one column layout.
                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadPayloadValues(text);
            } else {
                Debug.Log("Custom payload values not found, using default.");
                // The custom flag stays set on this fallback, so the loader still echoes each row
                // of the built-in table to the log.
                LoadPayloadValues(DefaultPayloadValues.text);
            }
        }

        if (!_useCustomUniquePayloads) {
            LoadUniquePayloadValues(DefaultUniquePayloadValues.text);
        } else {
            var path = Application.dataPath + "/Mods/unique_payloads.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom Unique payload values: " + path);

                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadUniquePayloadValues(text);
            } else {
                Debug.Log("Custom Unique payload values not found, using default.");
                LoadUniquePayloadValues(DefaultUniquePayloadValues.text);
            }
        }

        if (!_useCustomWeapons) {
            LoadWeaponValues(DefaultWeaponValues.text);
        } else {
            var path = Application.dataPath + "/Mods/weapons.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom weapon values: " + path);

                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadWeaponValues(text);
            } else {
                Debug.Log("Custom weapon values not found, using default.");
                LoadWeaponValues(DefaultWeaponValues.text);
            }
        }

        if (!_useCustomUniqueWeapons) {
            LoadUniqueWeaponValues(DefaultUniqueWeaponValues.text);
        } else {
            var path = Application.dataPath + "/Mods/unique_weapons.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom Unique weapon values: " + path);

                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadUniqueWeaponValues(text);
            } else {
                Debug.Log("Custom Unique weapon values not found, using default.");
                LoadUniqueWeaponValues(DefaultUniqueWeaponValues.text);
            }
        }

        if (!_useCustomAbilities) {
            LoadAbilities(DefaultAbilityValues.text);
        } else {
            var path = Application.dataPath + "/Mods/abilities.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom ability values: " + path);

                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadAbilities(text);
            } else {
                Debug.Log("Custom ability values not found, using default.");
                LoadAbilities(DefaultAbilityValues.text);
            }
        }

        if (!_useCustomAffixes) {
            LoadAffixes(DefaultAffixValues.text);
        } else {
            var path = Application.dataPath + "/Mods/affixes.csv";

            if (File.Exists(path)) {
                Debug.Log("Using custom affix values: " + path);

                var reader = File.OpenText(path);
                var text = reader.ReadToEnd();
                reader.Close();

                LoadAffixes(text);
            } else {
                Debug.Log("Custom affix values not found, using default.");
                LoadAffixes(DefaultAffixValues.text);
            }
        }
    }

    private void LoadPayloadValues (string csv) {
        // Replaced rather than appended to, so a repeated call starts from an empty list, unlike
        // the keyed loaders which keep adding to their tables.
        CustomPayloads = new List<PayloadValues>();
        // The grid is indexed [column, row], so grid[5, i] is column 5 of row i.
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        // Row 0 is the header and is never parsed; a row whose column 0 is empty is skipped, which
        // lets blank lines sit in the file.
        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            PayloadValues val = new PayloadValues();
            int j=0;
            try {
                // Columns 0 to 4 fill the five name slots in order; then come 5 base damage, 6
                // damage scale, 7 variation, 8 speed ratio, 9 RAM consumed, 10 projectile type, 11
                // sound, 12 icon, 13 special properties and 14 to 18 affixes.
                for(j=0; j <= 4; j++)
                    val.names[j] = grid[j, i];

                val.baseDamage = Single.Parse(grid[5, i],
                                               CultureInfo.InvariantCulture);
                val.damageScale = Single.Parse(grid[6, i],
                                                CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[7, i],
                                              CultureInfo.InvariantCulture);
                // Speed ratio has a floor of 0.05: a cell of 0 or -1 becomes 0.05, while 1.5 is
                // kept as is.
                val.speedRatio = Mathf.Max(0.05f, Single.Parse(grid[8, i],
                                                CultureInfo.InvariantCulture));
                val.ramConsumed = Single.Parse(grid[9, i],
                                                CultureInfo.InvariantCulture);
                // This Enum.Parse overload is case-sensitive and also accepts a numeric string; an
                // unknown name throws and the row is dropped.
                val.projectileType = (PayloadIndex)Enum.Parse(typeof(PayloadIndex),
                                                              grid[10, i]);
                val.soundIndex = (LaserSoundIndex)Enum.Parse(typeof(LaserSoundIndex),
                                                             grid[11, i]);
                val.icon = (IconIndex)Enum.Parse(typeof(IconIndex), grid[12, i]);
                // An empty cell leaves specialProperties at whatever PayloadValues sets by
                // default; a filled one gets a newline appended.
                if (!String.IsNullOrEmpty(grid[13, i]))
                    val.specialProperties = grid[13, i] + "\n";

                // Up to five optional affix cells, each written as Name-Value; "X-2.5" splits into
                // data[0] "X" and data[1] "2.5". A value with its own minus sign, such as "X--1",
                // splits into "X", "" and "1", so data[1] is empty, the parse throws and the whole
                // row is lost.
                for(j=14; j <= 18; j++)
                    if (!String.IsNullOrEmpty(grid[j, i])) {
                        String[] data = grid[j, i].Split(new Char[] {'-'});
                        Affix affix = (Affix)Enum.Parse(typeof(Affix), data[0]);
                        float value = Single.Parse(data[1], CultureInfo.InvariantCulture);
                        val.affixes.Add(affix, value);
                    }
            } catch(Exception e) {
                // Any exception skips the row entirely, so one bad cell removes the whole entry
                // rather than leaving it half filled.
                Debug.Log("Error on payload " + j + " error is: " + e + ". See partial parse below.");
                continue;
            }

            // Only fully parsed rows reach the list, kept in file order.
            CustomPayloads.Add(val);

            // Echoes each accepted row only when custom payloads are enabled, which includes the
            // case where the custom file was missing and the built-in text was used instead.
            if (_useCustomPayloads) PrintPayloadValues(val);
        }
    }

    private void LoadUniquePayloadValues (string csv) {
        // Unlike LoadPayloadValues, the table is not emptied first, so calling this again appends
        // another copy of every row to the existing key lists.
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            PayloadValues val = new PayloadValues();
            // Column 0 is the grouping key; rows sharing it collect into one list.
            string key = grid[0, i];
            int j;
            string[] data;
            Affix affix;
            float value;
            // Layout: 0 key, 1 a single name copied into all five name slots, 2 to 10 the same
            // nine fields as payloads from base damage through special properties, and 11 to 15
            // affixes.
            try {
                // First set the name to everything
                for (j = 0; j <= 4; j++)
                    val.names[j] = grid[1, i];

                val.baseDamage = Single.Parse(grid[2, i],
                                               CultureInfo.InvariantCulture);
                val.damageScale = Single.Parse(grid[3, i],
                                                CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[4, i],
                                              CultureInfo.InvariantCulture);
                val.speedRatio = Mathf.Max(0.05f, Single.Parse(grid[5, i],
                                                                CultureInfo.InvariantCulture));
                val.ramConsumed = Single.Parse(grid[6, i],
                                                CultureInfo.InvariantCulture);
                val.projectileType = (PayloadIndex)Enum.Parse(typeof(PayloadIndex),
                                                              grid[7, i]);
                val.soundIndex = (LaserSoundIndex)Enum.Parse(typeof(LaserSoundIndex),
                                                             grid[8, i]);
                val.icon = (IconIndex)Enum.Parse(typeof(IconIndex), grid[9, i]);
                if (!String.IsNullOrEmpty(grid[10, i]))
                    val.specialProperties = grid[10, i] + "\n";

                for (j = 11; j <= 15; j++)
                    if (!String.IsNullOrEmpty(grid[j, i])) {
                        data = grid[j, i].Split(new Char[] {'-'});
                        affix = (Affix)Enum.Parse(typeof(Affix), data[0]);
                        value = Single.Parse(data[1], CultureInfo.InvariantCulture);
                        val.affixes.Add(affix, value);
                    }
            }
            catch (Exception e)
            {
                Debug.Log("Error on key " + key + " error is: " + e + ". See partial parse below.");
                continue;
            }

            // The first row for a key creates its list and later rows with the same key append to
            // it; for example, two rows keyed "A" yield one list of two entries in file order.
            if (!CustomUniquePayloads.ContainsKey(key))
                CustomUniquePayloads[key] = new List<PayloadValues>();

            var list = CustomUniquePayloads[key] as List<PayloadValues>;
            list.Add(val);
            CustomUniquePayloads[key] = list;

            if (_useCustomUniquePayloads) PrintPayloadValues(val);
        }
    }

    private void LoadWeaponValues (string csv) {
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            PayloadValues val = new PayloadValues();
            // Column 0 is a key only; names come from columns 1 to 5, hence the j - 1 offset that
            // puts column 1 into names[0].
            string key = grid[0, i];
            int j;
            string[] data;
            Affix affix;
            float value;
            try {
                // skip 0
                for (j = 1; j <= 5; j++)
                    val.names[j - 1] = grid[j, i];
                // The nine fields from base damage through special properties follow at 6 to 14,
                // and affixes at 15 to 19, one column later than regular payloads because of the
                // key column.
                val.baseDamage = Single.Parse(grid[6, i],
                                               CultureInfo.InvariantCulture);
                val.damageScale = Single.Parse(grid[7, i],
                                                CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[8, i],
                                              CultureInfo.InvariantCulture);
                val.speedRatio = Mathf.Max(0.05f, Single.Parse(grid[9, i],
                                                                CultureInfo.InvariantCulture));
                val.ramConsumed = Single.Parse(grid[10, i],
                                                CultureInfo.InvariantCulture);
                val.projectileType = (PayloadIndex)Enum.Parse(typeof(PayloadIndex),
                                                              grid[11, i]);
                val.soundIndex = (LaserSoundIndex)Enum.Parse(typeof(LaserSoundIndex),
                                                             grid[12, i]);
                val.icon = (IconIndex)Enum.Parse(typeof(IconIndex), grid[13, i]);
                if (!String.IsNullOrEmpty(grid[14, i]))
                    val.specialProperties = grid[14, i] + "\n";

                for (j = 15; j <= 19; j++)
                    if (!String.IsNullOrEmpty(grid[j, i])) {
                        data = grid[j, i].Split(new Char[] {'-'});
                        affix = (Affix)Enum.Parse(typeof(Affix), data[0]);
                        value = Single.Parse(data[1], CultureInfo.InvariantCulture);
                        val.affixes.Add(affix, value);
                    }
            }
            catch (Exception e)
            {
                Debug.Log("Error on key " + key + " error is: " + e + ". See partial parse below.");
                continue;
            }

            // Same grouping as unique payloads: one list per key, appended across rows and across
            // repeated loads.
            if (!CustomWeapons.ContainsKey(key))
                CustomWeapons[key] = new List<PayloadValues>();

            var list = CustomWeapons[key] as List<PayloadValues>;
            list.Add(val);
            CustomWeapons[key] = list;

            if (_useCustomWeapons) PrintPayloadValues(val);
        }
    }

    private void LoadUniqueWeaponValues (string csv) {
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            PayloadValues val = new PayloadValues();
            string key = grid[0, i];
            int j;
            string[] data;
            Affix affix;
            float value;
            // Each iteration reads grid[1, i], so the single name in column 1 fills all five name
            // slots even though j runs from 1 to 5; the rest matches unique payloads, with 2 to 10
            // the nine fields and 11 to 15 affixes.
            try {
                // Skip 0
                for (j = 1; j <= 5; j++)
                    val.names[j - 1] = grid[1, i];

                val.baseDamage = Single.Parse(grid[2, i],
                                               CultureInfo.InvariantCulture);
                val.damageScale = Single.Parse(grid[3, i],
                                                CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[4, i],
                                              CultureInfo.InvariantCulture);
                val.speedRatio = Mathf.Max(0.05f, Single.Parse(grid[5, i],
                                                                CultureInfo.InvariantCulture));
                val.ramConsumed = Single.Parse(grid[6, i],
                                                CultureInfo.InvariantCulture);
                val.projectileType = (PayloadIndex)Enum.Parse(typeof(PayloadIndex),
                                                              grid[7, i]);
                val.soundIndex = (LaserSoundIndex)Enum.Parse(typeof(LaserSoundIndex),
                                                             grid[8, i]);
                val.icon = (IconIndex)Enum.Parse(typeof(IconIndex), grid[9, i]);
                if (!String.IsNullOrEmpty(grid[10, i]))
                    val.specialProperties = grid[10, i] + "\n";

                for (j = 11; j <= 15; j++)
                    if (!String.IsNullOrEmpty(grid[j, i])) {
                        data = grid[j, i].Split(new Char[] {'-'});
                        affix = (Affix)Enum.Parse(typeof(Affix), data[0]);
                        value = Single.Parse(data[1], CultureInfo.InvariantCulture);
                        val.affixes.Add(affix, value);
                    }
            } catch(Exception e) {
                Debug.Log("Error on key " + key + " error is: " + e + ". See partial parse below.");
                continue;
            }

            if (!CustomUniqueWeapons.ContainsKey(key))
                CustomUniqueWeapons[key] = new List<PayloadValues>();

            var list = CustomUniqueWeapons[key] as List<PayloadValues>;
            list.Add(val);
            CustomUniqueWeapons[key] = list;

            if (_useCustomUniqueWeapons) PrintPayloadValues(val);
        }
    }

    private void LoadAbilities (string csv) {
        // Abilities take names from columns 1 to 5 like weapons, but have only five numeric stats
        // at 6 to 10, then icon at 11, special properties at 12 and affixes at 13 to 17.
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            PayloadValues val = new PayloadValues();
            string key = grid[0, i];
            int j;
            string[] data;
            Affix affix;
            float value;
            try {
                // skip 0
                for (j = 1; j <= 5; j++)
                    val.names[j - 1] = grid[j, i];
                val.baseDamage = Single.Parse(grid[6, i], CultureInfo.InvariantCulture);
                val.damageScale = Single.Parse(grid[7, i], CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[8, i], CultureInfo.InvariantCulture);
                val.speedRatio = Mathf.Max(0.05f, Single.Parse(grid[9, i], CultureInfo.InvariantCulture));
                val.ramConsumed = Single.Parse(grid[10, i], CultureInfo.InvariantCulture);
                // Projectile type and sound have no ability columns; every ability gets Laser for
                // both.
                val.projectileType = PayloadIndex.Laser;
                val.soundIndex = LaserSoundIndex.Laser;
                val.icon = (IconIndex)Enum.Parse(typeof(IconIndex), grid[11, i]);
                if (!String.IsNullOrEmpty(grid[12, i]))
                    val.specialProperties = grid[12, i] + "\n";

                for (j = 13; j <= 17; j++)
                    if (!String.IsNullOrEmpty(grid[j, i])) {
                        data = grid[j, i].Split(new Char[] {'-'});
                        affix = (Affix)Enum.Parse(typeof(Affix), data[0]);
                        value = Single.Parse(data[1], CultureInfo.InvariantCulture);
                        val.affixes.Add(affix, value);
                    }
            } catch(Exception e) {
                Debug.Log("Error on key " + key + " error is: " + e + ". See partial parse below.");
                // Unlike the other loaders, a failed ability row also logs the fields parsed
                // before the failure, with the rest left at their PayloadValues defaults.
                PrintPayloadValues(val);
                continue;
            }

            // Grouped by the key column, like weapons.
            if (!CustomAbilities.ContainsKey(key))
                CustomAbilities[key] = new List<PayloadValues>();

            var list = CustomAbilities[key] as List<PayloadValues>;
            list.Add(val);
            CustomAbilities[key] = list;

            if (_useCustomAbilities) PrintPayloadValues(val);
        }
    }

    private void LoadAffixes (string csv) {
        // Each row is one affix: column 0 the Affix enum name, then base, scale, max, variation
        // and rarity in columns 1 to 5.
        string[,] grid = CSVReader.SplitCsvGrid(csv);

        for(int i = 1; i < grid.GetLength(1); ++i) {
            if (String.IsNullOrEmpty(grid[0, i]))
                continue;

            AffixAttribute val = new AffixAttribute();
            // Starts as the raw string so the error log can still show it if Enum.Parse fails.
            object key = grid[0, i];
            try {
                // Once this succeeds the key is the boxed Affix value, which is what CustomAffixes
                // is indexed by.
                key = Enum.Parse(typeof(Affix), grid[0, i]);
                val.affix = (Affix)key;
                val.@base = Single.Parse(grid[1, i], CultureInfo.InvariantCulture);
                val.scale = Single.Parse(grid[2, i], CultureInfo.InvariantCulture);
                val.max = Single.Parse(grid[3, i], CultureInfo.InvariantCulture);
                val.variation = Single.Parse(grid[4, i], CultureInfo.InvariantCulture);
                val.rarity = Single.Parse(grid[5, i], CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Debug.Log("Error on key " + key + " error is " + e);
                continue;
            }

            // The Hashtable indexer overwrites, so a duplicate affix row replaces the earlier one
            // and the last row wins; entries from earlier loads stay unless replaced.
            CustomAffixes[key] = val;

            // Logs the attribute object through its ToString, only when custom affixes are
            // enabled.
            if (_useCustomAffixes) Debug.Log(val);
        }
    }
}

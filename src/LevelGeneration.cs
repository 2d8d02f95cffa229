/*
 * Builds a level along the z axis from a length given as text. It seeds Unity's random generator
 * with that length, picks four distinct prefab indices from Hills, tiles near and far terrain,
 * then places one randomly scaled and turned landscape object every objectFrequency units.
 * Generate must run first, because it sets levelLength before Randomize uses it as the seed, so
 * the same length and Hills array always give the same layout.
 */
using UnityEngine;

/// <summary>
/// Rendering and placing objects
/// </summary>
public class LevelGeneration : MonoBehaviour {

    /// <value>The obj terrain.</value>
    public GameObject objTerrain;

    /// <value>The obj terrain far.</value>
    public GameObject objTerrainFar;

    /// <value>Landscape objects</value>
    public GameObject[] Hills;

    /// <value>Instantiated landscape objects</value>
    private GameObject[] objHill;

    /// <value>Landscape Scale</value>
    private float objHillScale;
    /// <value>Landscape Rotation.</value>
    private float objHillRotate;

    /// <value>The length of the level.</value>
    private float levelLength = 1000;

    /// <value>The object frequency.</value>
    private float objectFrequency = 40f;

    /// <value>The length of the terrain.</value>
    private float terrainLength = 270;

    /// <value>The length of the terrain far.</value>
    private float terrainLengthFar=1000;

    /// <value>The hill range.</value>
    private float hillRange = 120;

    /// <value>Random prefab for this level</value>
    int i1 = 1;
    /// <summary>
    /// Randomize overwrites i1 to i4 before Generate reads them.
    /// </summary>
    int i2 = 2;
    int i3 = 3;
    int i4 = 4;
    /// <summary>
    /// These are the Hills indices a hill may be drawn from. Generate resets both to 1 for each
    /// object before the progress bands replace them.
    /// </summary>
    int xx = 1;
    int yy = 2;

    /// <summary>
    /// Randomize objects
    /// </summary>
    void Randomize()
    {
        
        Random.seed = Mathf.RoundToInt(levelLength);
        // Both arguments are ints, so the upper bound is exclusive and results lie in
        // 1..Hills.Length-1. Index 0 is never picked.
        i1 = Mathf.RoundToInt(Random.Range(1, Hills.Length));
        i2 = i1;
        // Each loop redraws until its value differs from every earlier pick, which can only end
        // when Hills has at least five entries.
        while (i2 == i1)
        {
            i2 = Mathf.RoundToInt(Random.Range(1, Hills.Length));
        }
        i3 = i2;
        while (i3 == i2 || i3 == i1)
        {
            i3 = Mathf.RoundToInt(Random.Range(1, Hills.Length));
        }
        i4 = i3;
        while (i4 == i3 || i4 == i2 || i4 == i1)
        {
            i4 = Mathf.RoundToInt(Random.Range(1, Hills.Length));
        }
    }

    /// <summary>
    /// Generate content
    /// </summary>
    void Generate(string fullLength)
    {

        levelLength = float.Parse(fullLength);
        Randomize();

        int i;
        // There is one slot per position plus one. Slot 0 stays empty because placement starts at
        // 1, so levelLength 1000 gives 26 slots.
        objHill = new GameObject[Mathf.RoundToInt(levelLength / objectFrequency) + 1];

        // Three extra tiles are laid. For levelLength 1000, 3 + 1000/270 ≈ 6.7, so seven tiles sit
        // at z = 0, 270 … 1620.
        for (i = 0; i < 3 + levelLength / terrainLength; i++)
        {
            Object.Instantiate(objTerrain, new Vector3(0, 0, i * terrainLength), objTerrain.transform.rotation);
        }
        // The far layer is 15 units lower. Here 3 + 1000/1000 = 4 gives tiles at z = 0 … 3000.
        for (i = 0; i < 3 + levelLength / terrainLengthFar; i++)
        {
            Object.Instantiate(objTerrainFar, new Vector3(0, -15, i * terrainLengthFar), objTerrainFar.transform.rotation);
        }

        // Object i sits at z = i * objectFrequency. For levelLength 1000, i runs from 1 to 24.
        for (i = 1; i < (levelLength / objectFrequency); i++)
        {

            xx = 1;
            yy = 1;

            int scaleRange = 50;
            // Progress i / (levelLength / objectFrequency) is a 0..1 fraction. The thresholds
            // rise, so the last one passed wins, and before 0.1 both prefabs stay 1. Example with
            // levelLength 1000: i = 3 gives 0.12, so the short-level band sets both prefabs to i1
            // with scaleRange 75.
            if (i / (levelLength / objectFrequency) > 0.05f) { scaleRange = 65; }

            if (levelLength < 6000)
            {
                if (i / (levelLength / objectFrequency) > 0.1f) { xx = i1; yy = i1; scaleRange = 75; }
                if (i / (levelLength / objectFrequency) > 0.25f) { xx = i1; yy = i2; scaleRange = 90; }
                if (i / (levelLength / objectFrequency) > 0.50f) { xx = i2; yy = i3; scaleRange = 100; }
                if (i / (levelLength / objectFrequency) > 0.75f) { xx = i1; yy = i3; scaleRange = 125; }
            }
            if (levelLength >= 6000 && levelLength <= 20000)
            {
                if (i / (levelLength / objectFrequency) > 0.1f) { xx = i1; yy = i2; scaleRange = 75; }
                if (i / (levelLength / objectFrequency) > 0.20f) { xx = i1; yy = i2; scaleRange = 90; }
                if (i / (levelLength / objectFrequency) > 0.35f) { xx = i2; yy = i3; scaleRange = 100; }
                if (i / (levelLength / objectFrequency) > 0.50f) { xx = i2; yy = i3; scaleRange = 100; }
                if (i / (levelLength / objectFrequency) > 0.65f) { xx = i1; yy = i3; scaleRange = 110; }
                if (i / (levelLength / objectFrequency) > 0.80f) { xx = i2; yy = i3; scaleRange = 125; }
            }
            // Only levels longer than 20000 use i4.
            if (levelLength > 20000)
            {
                if (i / (levelLength / objectFrequency) > 0.1f) { xx = i1; yy = i2; scaleRange = 75; }
                if (i / (levelLength / objectFrequency) > 0.20f) { xx = i2; yy = i3; scaleRange = 90; }
                if (i / (levelLength / objectFrequency) > 0.35f) { xx = i3; yy = i4; scaleRange = 100; }
                if (i / (levelLength / objectFrequency) > 0.50f) { xx = i4; yy = i2; scaleRange = 100; }
                if (i / (levelLength / objectFrequency) > 0.65f) { xx = i1; yy = i3; scaleRange = 110; }
                if (i / (levelLength / objectFrequency) > 0.80f) { xx = i1; yy = i4; scaleRange = 125; }
            }

            //place of finish
            if (i / (levelLength / objectFrequency) > 0.95f)
            {
                // The last 5% overrides every band with prefab 2. For levelLength 1000 this is i =
                // 24 (0.96).
                xx = 2;
                yy = 2;
                scaleRange = 25;
            }

            // The int overload excludes the maximum and the division is integer, so the scale is
            // whole. For example, scaleRange 125 gives 50..124 / 10 = 5..12.
            objHillScale = Random.Range(50, scaleRange) / 10;
            objHillRotate = Random.Range(0, 360);
            // Picks the xx or the yy prefab with equal odds. x is a float within ±hillRange.
            switch (Random.Range(0, 2))
            {
                case 0:
                    objHill[i] = Instantiate(
                        Hills[xx],
                        new Vector3(
                            Random.Range(-hillRange, hillRange),
                            -3.5f,
                            i * objectFrequency),
                        Hills[xx].transform.rotation
                        ) as GameObject;
                    break;
                case 1:
                    objHill[i] = Instantiate(
                        Hills[yy],
                        new Vector3(
                            Random.Range(-hillRange, hillRange),
                            -3.5f,
                            i * objectFrequency),
                        Hills[yy].transform.rotation
                        ) as GameObject;
                    break;
            }

            objHill[i].transform.localScale = new Vector3(objHillScale, objHillScale, objHillScale);
            // This replaces the rotation passed to Instantiate. x stays at 270 and only the yaw is
            // random.
            objHill[i].transform.eulerAngles = new Vector3(270, objHillRotate, 0);

        }
    }

}

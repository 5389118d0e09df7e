/*
 * Scatters trees, jewels and hidden jewels over the terrain once on Start. It casts rightward 2D
 * rays from a fixed x at random heights and places an object at each hit on a layer-8 collider
 * tagged "Terrain", turned to the surface normal. Trees and jewels share the m_SceneHeight band
 * from x = -100; hidden jewels use m_HiddenSceneHeight from x = 200. Nothing keeps placements
 * apart, so objects may land on one point.
 */
using UnityEngine;

public class TerrainManager : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_SceneHeight;

    [SerializeField]
    private Vector2 m_HiddenSceneHeight;

    [Header("生成树木")]
    [SerializeField]
    private GameObject m_TreePrefab;
    [SerializeField]
    private int max_TreeCount;
    [SerializeField]
    private Transform m_TreesTransform;

    [Header("生成宝石")]
    [SerializeField]
    private GameObject m_JewelPrefab;
    [SerializeField]
    private int max_JewelCount;
    [SerializeField]
    private Transform m_JewelsTransform;

    [Header("生成隐藏宝石")]
    [SerializeField]
    private int max_HiddenJewelCount;
    [SerializeField]
    private Transform m_HiddenJewelsTransform;

    /// <summary>
    /// Only bit 8 is set, so rays ignore every collider outside layer 8.
    /// </summary>
    LayerMask m_TerrainLayer = (1 << 8);

    /// <summary>
    /// Rays cast for each object asked for; heights where no ray hits terrain give up after these.
    /// </summary>
    const int m_RaysPerObject = 100;

    void Start()
    {
        UpdateRandomCreateTrees();
        UpdateRandomCreateJewels();
        UpdateRandomCreateHiddenJewels();
    }

    /// <summary>
    /// 更新随机生成树
    /// </summary>
    void UpdateRandomCreateTrees()
    {
        // Loops until the count is reached or its rays run out; a count of zero or less places none.
        int treeNumber = 0;
        // Example: max_TreeCount 5 allows up to 500 rays; if only 3 of them hit tagged terrain, 3
        // trees are placed.
        for (int ray = 0; ray < max_TreeCount * m_RaysPerObject; ray++)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Quaternion rotation = Quaternion.identity;
            // The ray runs 1000 units, to x = 900, and reports the first layer-8 collider it
            // meets.
            hit = Physics2D.Raycast(new Vector3(-100, Random.Range(m_SceneHeight.x, m_SceneHeight.y), 0f), Vector2.right, 1000f, m_TerrainLayer);

            // A layer-8 collider without the "Terrain" tag still uses up a ray and places nothing.
            if (hit && hit.transform.tag == "Terrain")
            {
                // Projects this manager's forward onto the surface and uses the normal as up. With
                // flat-ground normal (0,1,0) and forward (0,0,1), Cross(forward, normal) is
                // (-1,0,0). Crossing the normal with that gives (0,0,1), so the result is the
                // identity rotation.
                rotation = Quaternion.LookRotation(Vector3.Cross(hit.normal, Vector3.Cross(transform.forward, hit.normal)), hit.normal);

                GameObject treeObject = Instantiate(m_TreePrefab, m_TreesTransform);
                float randomScale = Random.Range(0.5f, 0.9f);
                treeObject.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
                treeObject.transform.rotation = rotation;
                treeObject.transform.position = hit.point;
                
                treeNumber++;
            }


            if (treeNumber >= max_TreeCount) break;
        }
    }

    /// <summary>
    /// 更新随机生成宝石
    /// </summary>
    void UpdateRandomCreateJewels()
    {
        int jewelNumber = 0;
        // Same ray origin and height band as the trees, but unscaled and with its own count and
        // ray budget.
        for (int ray = 0; ray < max_JewelCount * m_RaysPerObject; ray++)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Quaternion rotation = Quaternion.identity;
            hit = Physics2D.Raycast(new Vector3(-100, Random.Range(m_SceneHeight.x, m_SceneHeight.y), 0f), Vector2.right, 1000f, m_TerrainLayer);

            if (hit && hit.transform.tag == "Terrain")
            {
                rotation = Quaternion.LookRotation(Vector3.Cross(hit.normal, Vector3.Cross(transform.forward, hit.normal)), hit.normal);

                GameObject jewelObject = Instantiate(m_JewelPrefab, m_JewelsTransform);
                jewelObject.transform.rotation = rotation;
                jewelObject.transform.position = hit.point;

                jewelNumber++;
            }

            if (jewelNumber >= max_JewelCount) break;
        }
    }

    /// <summary>
    /// 更新随机生成隐藏宝石
    /// </summary>
    void UpdateRandomCreateHiddenJewels()
    {
        int jewelNumber = 0;
        for (int ray = 0; ray < max_HiddenJewelCount * m_RaysPerObject; ray++)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Quaternion rotation = Quaternion.identity;
            // Hidden jewel rays start at x = 200, so these jewels land only on terrain right of
            // that line, within the next 1000 units.
            hit = Physics2D.Raycast(new Vector3(200, Random.Range(m_HiddenSceneHeight.x, m_HiddenSceneHeight.y), 0f), Vector2.right, 1000f, m_TerrainLayer);

            if (hit && hit.transform.tag == "Terrain")
            {
                rotation = Quaternion.LookRotation(Vector3.Cross(hit.normal, Vector3.Cross(transform.forward, hit.normal)), hit.normal);

                GameObject jewelObject = Instantiate(m_JewelPrefab, m_HiddenJewelsTransform);
                jewelObject.transform.rotation = rotation;
                jewelObject.transform.position = hit.point;

                jewelNumber++;
            }


            if (jewelNumber >= max_HiddenJewelCount) break;
        }
    }
}

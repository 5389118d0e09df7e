/*
 * Activates one map when the scene starts. In level mode it shows the fixed level map. Otherwise
 * it shows one random entry of m_MapList, rerolling so the same index as the previous run is not
 * picked twice in a row. The last pick is stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMapManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_MapList;

    [SerializeField]
    private GameObject m_LevelMap;

    private void Start()
    {
        if (LevelManager.Instance.m_LevelMode)
        {
            m_LevelMap.SetActive(true);
            Debug.LogWarning("Level Mode");
        }
        else
        {
            int _thisMapIndex = ReturnRandomMapListIndex();
            m_MapList[_thisMapIndex].SetActive(true);
            Debug.LogWarning("地图index = " + _thisMapIndex);
        }
    }

    /// <summary>
    /// 获取随机地图编号
    /// </summary>
    /// <returns></returns>
    private int ReturnRandomMapListIndex()
    {
        int _mapIndex;
        int _lastMapListIndex;
        // Rerolls while the pick equals the stored last index. The Length > 1 condition ends the
        // loop when only one map exists, where a repeat cannot be avoided. Example: 3 maps, last
        // index 1, rolls 1 then 2, returns 2.
        do
        {
            // The integer overload of Random.Range excludes the upper bound, giving 0 to Length -
            // 1.
            _mapIndex = Random.Range(0, m_MapList.Length);

            //记录上次重新生成到的地图编号
            _lastMapListIndex = PlayerPrefs.GetInt("LastMapListIndex", 0);
        }
        while (_mapIndex == _lastMapListIndex && m_MapList.Length > 1);
        // Saved so the next scene load avoids this index.
        PlayerPrefs.SetInt("LastMapListIndex", _mapIndex);
        return _mapIndex;
    }
}

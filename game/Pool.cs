using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps copies of a crash effect; Ready places and shows a free one, which goes back to the pool
/// after LifeTime seconds.
/// </summary>
public class Pool : MonoBehaviour
{
    public GameObject Prefab;
    public int Size = 6;
    public float LifeTime = 1f;

    private GameObject[] _itemsArr;

    void Awake()
    {
        _itemsArr = new GameObject[Size];
        for (int i = 0; i < _itemsArr.Length; i++)
        {
            _itemsArr[i] = Instantiate(Prefab);
            _itemsArr[i].transform.parent = transform;
            _itemsArr[i].SetActive(false);
        }
    }

    public void Ready(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        foreach (GameObject item in _itemsArr)
        {
            if (!item.activeSelf)
            {
                Transform tr = item.transform;
                tr.position = position;
                tr.rotation = rotation;
                tr.localScale = scale;
                item.SetActive(true);
                StartCoroutine(iFree(item));
                return;
            }
        }
    }

    private IEnumerator iFree(GameObject item)
    {
        yield return new WaitForSeconds(LifeTime);
        item.SetActive(false);
    }
}

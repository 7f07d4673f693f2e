/*
 * Extends BackgroundScroll by scattering maxCount random copies of a template under both obj1 and
 * obj2 after base initialisation.
 */
using UnityEngine;

public class FrontScroll : BackgroundScroll {

    public GameObject obj;

    public Vector2 posMin;
    public Vector2 posMax;
    public Vector2 sizeMin;
    public Vector2 sizeMax;
    public int maxCount = 3;

    public override void Init()
    {
        base.Init();
        CreateObj(obj1.transform);
        CreateObj(obj2.transform);
        // The template is hidden only after cloning; each copy is activated separately, so only
        // clones show.
        obj.gameObject.SetActive(false);
    }

    void CreateObj(Transform parent)
    {
        for (int i = 0; i < maxCount; ++i)
        {
            // Each copy gets random scale and local position within the min and max vectors, with
            // Z fixed at 1.
            GameObject copy = GameObject.Instantiate(obj);
            copy.transform.parent = parent;
            copy.transform.localScale = new Vector3(Random.Range(sizeMin.x, sizeMax.x), Random.Range(sizeMin.y, sizeMax.y), 1);
            copy.transform.localPosition = new Vector3(Random.Range(posMin.x, posMax.x), Random.Range(posMin.y, posMax.y), 1);
            copy.SetActive(true);
        }
    }
}

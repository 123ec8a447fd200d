using UnityEngine;

/// <summary>
/// Adds no behaviour of its own. All stats and effects come from Prop.
/// </summary>
public class Puppet : Prop
{
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// Inherits from Gun rather than GunProp, so it holds the shared fields instead of pushing them.
/// </summary>
public class Rocket : Gun
{
    private RocketType rocketType;
    //枚举类型
    enum RocketType
    {
        HRLz,
        CP,
        ZPPld
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

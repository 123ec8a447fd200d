/*
 * Serializable holder for two string fields, NAME and AGE.
 */
using UnityEngine;

//用来声明自己写的类作为玩家数据类型
[System.Serializable]
public class PlayerdATA
{
    public string NAME;
    public string AGE;
}

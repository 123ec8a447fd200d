using UnityEngine;

public class Obstacle : Prop
{ 
    private ObstacleType obstacleType;
    // Use this for initialization
    void Start()
    {
        // Fixed stats set at Start, replacing any values set in the Inspector.
        Hp = 10;
        Length = 10;
        Range_Damage = 100;
        Damage = 10; 
    }
    // Update is called once per frame
    void Update()
    {
     
    }
}

/*
 * On each interval it picks two bird animations at random, activates and plays them, and sets the
 * minimum wait to the longer clip. Init caches the objects and clip lengths only once, guarded by
 * isInit.
 */
using UnityEngine;

public class BirdController : IntervalAction
{
    public Animation[] birdAnim;

    GameObject[] bird;
    float[] animTime;

    int[] sel;

    bool isInit = false;
    
    void Init()
    {
        if (isInit == true) return;

        isInit = true;

        bird = new GameObject[birdAnim.Length];
        animTime = new float[birdAnim.Length];
        
        for (int i = 0; i < birdAnim.Length; i++)
        {
           bird[i] = birdAnim[i].gameObject;
           animTime[i] = birdAnim[i].clip.length;
        }
    }

    public override void Start()
    {
        base.Start();
        Init();
    }

    protected override void Move()
    {
        sel = Algorithm.GetShuffle(2, 4);
        // minTime takes the longer of the two clip lengths, so 2.5 and 3.0 give 3.0 and the wait
        // covers both birds.
        minTime = animTime[sel[0]] > animTime[sel[1]] ? animTime[sel[0]] : animTime[sel[1]];

        for (int i = 0; i < birdAnim.Length; i++)
        {
            if (i == sel[0] || i == sel[1])
            {
                bird[i].SetActiveRecursively(true);
                birdAnim[i].Play();
            }
        }
    }
}

/*
 * Sums 2, 5 and 10 for each bright one of the first three lights, so first and third give 12;
 * returns 1 when none are bright.
 */
using UnityEngine;

public class ScoreRatio : MonoBehaviour
{
    const int num = 3;
    
    // 2, 5, 10
    int[] ratio = new int[] { 2, 5, 10 };

    public LightGroup lightGroup;
  
    public int GetRatio()
    {
        int sum = 0;

        for (int i = 0; i < num; i++)
        {
            if (lightGroup.lightColor[i].IsBright)
            {
                sum += ratio[i];
            }
        }
        
        if (sum < 1) sum = 1;
        return sum;
    }
}

/*
 * Spawns waves of enemies every eight seconds from the first frame, each enemy from a random
 * prefab at a random spawn point. Wave size comes from getLevel, grows with the running
 * enemyNumber count and never exceeds three.
 */
using UnityEngine;

public class CreateEnemy : MonoBehaviour
{
    public GameObject[] enemy;
    public GameObject[] bornPoint;
    public enum Level: int
    {
        Lv1=1,Lv2=2,Lv3=3
    }
    public Level InitialLevel;
    public int enemyNumber=0;
    public int upGrade;
    private void Start()
    {
        InvokeRepeating("createEnemy", 0, 8);
    }
    private int getLevel()
    {
        int increaseLevel = 0;
        // Finds the band of upGrade enemies that enemyNumber falls in, each band starting at a
        // multiple of upGrade; past the third band the loop runs to 3.
        for (; increaseLevel < 3; increaseLevel++)
        {
            if (enemyNumber >= increaseLevel * upGrade && enemyNumber < (increaseLevel + 1) * upGrade)
            {
                break;
            }
        }
        // Example: InitialLevel Lv1, upGrade 5, enemyNumber 7 falls in band 1, giving 2; an
        // upGrade of 0 matches no band, the loop ends at 3 and the cap gives 3.
        int targetLevel=(int)InitialLevel + increaseLevel;
        if (targetLevel > 3)
        {
            targetLevel = 3;
        }
        return targetLevel;
    } 
    public void createEnemy()
    {
        int number = getLevel();
        for (int i = 0; i < number; i++)
        {
            int numEnemy= Random.Range(0, enemy.Length);
            int numBornPoint = Random.Range(0, bornPoint.Length);
            // Spawns are parented to the spawn point, so the offset added next is local to it.
            GameObject gm=Instantiate(enemy[numEnemy], bornPoint[numBornPoint].transform);
            gm.transform.localPosition+= getBornPointRange();
            enemyNumber++;
        }
    }
    public Vector3 getBornPointRange()
    {
        GameObject gm=bornPoint[Random.Range(0, bornPoint.Length)];
        // Random.Range with int arguments excludes the upper bound, so each offset is -0.5 or 0.
        float a=Random.Range(-1,1)*0.5f;
        float b=Random.Range(-1,1)*0.5f;
        return new Vector2(a,b);
    }


}

using System.Collections;
using UnityEngine;
/// <summary>
/// Spins about Z each frame; explodes on touching an enemy or the ground, or else after bombTime.
/// </summary>
public class bomb : Object
{
    [Tooltip("爆炸效果")]
    public GameObject boomEffect;
    [Tooltip("若未碰到敌人或地形，则在该时间结束时爆炸")]
    public float bombTime;
    public int damageValue;
    public float hitValue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // The fuse restarts each time the pool hands the bomb out; pooling the bomb stops it.
    void OnEnable()
    {
        StartCoroutine(BoomAfter(bombTime));
    }
    IEnumerator BoomAfter(float time)
    {
        yield return new WaitForSeconds(time);
        Boom();
    }

    // Update is called once per frame
    void Update()
    {
        Revolve();
    }
    void Revolve()
    {
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 0, revolveSpeed));
    }
    public void Boom()
    {
        // The pooled explosion takes this bomb's damage and knockback so one explosion prefab
        // serves bombs of any strength.
        boom b = 对象池._Instance.GetOut(对象池.PrefabNames.爆炸效果, transform.position).GetComponent<boom>();
        b.damageValue = damageValue;
        b.hitValue = hitValue;
        b.Boom();
        对象池._Instance.SetIn(对象池.PrefabNames.炸弹, this.gameObject);
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Ground"))
        {
            Boom();
        }
    }
}

/*
 * Aims and fires a mounted machine gun. Update turns the muzzle with the Horizontal2 axis and,
 * while isfire is set, casts a 100-unit ray along it. A hit clears isfire and Invoke restores it
 * 0.3 s later, which limits hits to about three per second. FireButton starts or stops firing and
 * the looping muzzle-flash coroutine.
 */
using UnityEngine;
using System.Collections;

public class MachineGunFire : MonoBehaviour {
    public GameObject flash;
    public Transform muzzle;
    private RaycastHit hit;
    private bool isfire, stopfire;
    Ray ray;
    // Use this for initialization
    void Start () {
    
    }
    // Update is called once per frame
    void Update () {

        Debug.Log(muzzle.localRotation.y);
        // Input only turns the muzzle while the y component of its local rotation quaternion lies
        // between -0.7 and 0.7. A step past either bound is snapped back to a yaw of plus or minus
        // 87.9999 degrees.
        if (muzzle.localRotation.y < 0.7f)
        {
            if (muzzle.localRotation.y > -0.7f)
            {
                // Rotates by the axis value times 2 degrees each frame, so a full deflection of 1
                // turns 2 degrees per frame.
                muzzle.Rotate(0,CnControls.CnInputManager.GetAxis("Horizontal2")*2,0);
                if (muzzle.localRotation.y > 0.7f)
                {
                    muzzle.localRotation = Quaternion.Euler(muzzle.localEulerAngles.x, 87.9999f, muzzle.localEulerAngles.z); ;
                }
                if (muzzle.localRotation.y < -0.7f)
                {
                    muzzle.localRotation = Quaternion.Euler(muzzle.localEulerAngles.x, -87.9999f, muzzle.localEulerAngles.z);
                }
            }
        }
        ray = Camera.main.ViewportPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Debug.DrawRay(new Vector3(muzzle.position.x,muzzle.position.y-0.4f,muzzle.position.z), muzzle.forward * 100, Color.cyan);
        // The ray starts 0.4 units below the muzzle. A miss leaves isfire set, so the next frame
        // tries again without waiting.
        if (Physics.Raycast(new Vector3(muzzle.position.x, muzzle.position.y - 0.4f, muzzle.position.z), muzzle.forward, out hit, 100) && isfire)
        {
            Debug.DrawRay(muzzle.position, muzzle.forward * 10, Color.cyan);
            isfire = false;
            Invoke("FireAgain", 0.3f);
            if (hit.collider.tag == "Flesh" || hit.collider.tag == "Metal" || hit.collider.tag == "Wood")
            {

                // Only colliders tagged Flesh, Metal or Wood take damage. An EnemyHealth on the
                // hit object takes priority over a GangAi, which is killed outright.
                if (hit.transform.GetComponent<EnemyHealth>())
                {
                    hit.transform.GetComponent<EnemyHealth>().hitted();
                    Debug.Log(hit.transform.GetComponent<EnemyHealth>().ObjName());
                    Debug.Log("firing");
                }
                else if (hit.transform.GetComponent<GangAi>())
                {
                    hit.transform.GetComponent<GangAi>().Die();
                }

            }
        }
    }
    public void FireButton(bool val)
    {
        
        if (val)
        {
            stopfire = false;
            isfire = true;
             StartCoroutine(FlashEnable());
        }
        else
        {
            // Stopping every coroutine ends the FlashEnable loop, and setting stopfire keeps a
            // pending FireAgain from turning firing back on.
            StopAllCoroutines ();
            flash.SetActive(false);
            isfire = false;
            stopfire = true;
        }
    }

    void disableFlash()
    {
        if (!stopfire)
        {
            isfire = true;
        }
        flash.SetActive(false);
    }
    void FireAgain()
    {
        if (!stopfire)
        {
            isfire = true;
        }
    }
    IEnumerator FlashEnable()
    {
        yield return new WaitForSeconds(0.05f);
        flash.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        flash.SetActive(false);
        // Restarts itself, so the flash shows for 0.2 s in every 0.25 s cycle until
        // StopAllCoroutines runs.
        StartCoroutine(FlashEnable());
    }
}

/*
 * Animates one die so that it lands on a face chosen elsewhere rather than by physics. The die
 * starts kinematic on a random face. RollsDice puts it back at its spawn position with
 * preRollRotation, then after 0.1 s plays the FMOD roll event and applies an impulse and a random
 * torque. While the die is in contact and nearly still, it is set to the rotation for
 * desiredNumber, and Update slerps toward that rotation until within 1 degree. OnEnable runs a
 * short scale pop-in each time the object is activated.
 */
using Mirror;
using UnityEngine;
using FMODUnity;
using System.Collections;
using static AudioManager;

public class DiceRoller : MonoBehaviour
{
    public int desiredNumber;
    public string fmodEventPathDiceRoll;

    public float throwForce = 1.5f;
    public float torqueForce = 100f;
    /// <summary>
    /// Both linear and angular speed must fall below this while a collision continues before the
    /// die settles.
    /// </summary>
    public float settleThreshold = 1f;
    public float rotationSpeed = 1f;

    private Rigidbody rb;
    private Quaternion targetRotation;
    /// <summary>
    /// Used only to pick a random starting pose in Start; the entries match the face rotations in
    /// SetTargetRotation.
    /// </summary>
    private Quaternion[] initialTargetRotation;
    private bool isSettling = false;
    private Vector3 initialPosition;
    private Quaternion initialRotation;

    /// <summary>
    /// Rotation applied at the start of every roll; the throw direction is taken from it.
    /// </summary>
    public Quaternion preRollRotation;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        initialPosition = transform.position;

        initialTargetRotation = new Quaternion[]
{
            Quaternion.Euler(-90, 0, 0),      // Face face-1
            Quaternion.Euler(0, 0, -90),      // Face face-2
            Quaternion.Euler(0, 0, 0),        // Face face-3
            Quaternion.Euler(0, 0, -180),     // Face face-4
            Quaternion.Euler(0, 0, 90),       // Face face-5
            (Quaternion.Euler(90, 0, 0))      // Face face-6

};
        // Random.Range with int bounds excludes the upper one, so an index from 0 to 5 is picked.
        initialRotation = initialTargetRotation[UnityEngine.Random.Range(0, initialTargetRotation.Length)];

        transform.rotation = initialRotation;
        rb.isKinematic = true;
    }

    private void OnEnable()
    {
        StartCoroutine(ScaleAnimation());
    }

    void Update()
    {
        if (isSettling)
        {
            AdjustRotation();
        }
    }

    public void RollsDice()
    {

        ResetDice();

        StartCoroutine(ThrowDice());
    }

    public void UpdateDesiredNumber(int number)
    {
        desiredNumber = number;
    }

    void ResetDice()
    {
        transform.position = initialPosition;
        transform.rotation = preRollRotation;

        // Velocities are cleared while the body is non-kinematic, then it is made kinematic again
        // so the die hangs still until ThrowDice turns physics back on.
        rb.isKinematic = false;
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = true;
        rb.useGravity = false;

        // Clearing the flag lets OnCollisionStay settle the die again after this throw.
        isSettling = false;
    }

    void OnCollisionStay(Collision collision)
    {
        // Once AdjustRotation clears isSettling, a die still at rest comes back here and is set to
        // the same face again.
        if (!isSettling && rb.linearVelocity.magnitude < settleThreshold && rb.angularVelocity.magnitude < settleThreshold)
        {
            isSettling = true;
            SetTargetRotation(desiredNumber);

            
        }
    }

    void SetTargetRotation(int number)
    {
        Quaternion faceRotation;
        switch (number)
        {
            case 1: faceRotation = Quaternion.Euler(-90, 0, 0); break;
            case 2: faceRotation = Quaternion.Euler(0, 0, -90); break;
            case 3: faceRotation = Quaternion.Euler(0, 0, 0); break;
            case 4: faceRotation = Quaternion.Euler(0, 0, -180); break;
            case 5: faceRotation = Quaternion.Euler(0, 0, 90); break;
            case 6: faceRotation = Quaternion.Euler(90, 0, 0); break;

            // Any number outside 1 to 6, including 0, gives the identity rotation, the same as
            // face 3.
            default: faceRotation = Quaternion.identity; break;
        }

        // The rotation is set at once here, and AdjustRotation keeps it on the same face.
        transform.rotation = faceRotation;
        targetRotation = faceRotation;
    }
    
    void AdjustRotation()
    {
        // Each frame moves a fraction deltaTime * rotationSpeed of the remaining angle; e.g. at 60
        // fps with speed 1, about one sixtieth.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
        if (Quaternion.Angle(transform.rotation, targetRotation) < 1f)
        {
            isSettling = false;
        }
    }

    IEnumerator ThrowDice()
    {
        yield return new WaitForSeconds(0.1f);

        RuntimeManager.PlayOneShotAttached(fmodEventPathDiceRoll, gameObject);

        rb.useGravity = true;
        rb.isKinematic = false;

        // The force uses the die's own up and forward axes, so its direction depends on
        // preRollRotation.
        Vector3 forceDirection = transform.up + transform.forward;
        // Each torque axis is random in [-1, 1], then scaled by torqueForce.
        Vector3 torqueDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
        rb.AddForce(forceDirection * throwForce, ForceMode.Impulse);
        rb.AddTorque(torqueDirection * torqueForce, ForceMode.Impulse);
    }

    IEnumerator ScaleAnimation()
    {
        // Animation du cube
        float totalDuration = 0.25f;
        // Of 0.25 s, 0.1875 s grow the scale from zero to 1.2, and 0.0625 s shrink it back to 1.
        float firstPhaseDuration = totalDuration * 0.75f;
        float secondPhaseDuration = totalDuration * 0.25f;

        Vector3 startScale = Vector3.zero;
        Vector3 midScale = Vector3.one * 1.2f;
        Vector3 endScale = Vector3.one;

        float t = 0;

        while (t < firstPhaseDuration)
        {
            transform.localScale = Vector3.Lerp(startScale, midScale, t / firstPhaseDuration);
            yield return null;
            t += Time.deltaTime;
        }

        // The exact scale is set after each loop because the last Lerp in the loop runs with t
        // still below the phase duration.
        transform.localScale = midScale;

        t = 0;

        while (t < secondPhaseDuration)
        {
            transform.localScale = Vector3.Lerp(midScale, endScale, t / secondPhaseDuration);
            yield return null;
            t += Time.deltaTime;
        }

        transform.localScale = endScale;
    }
}

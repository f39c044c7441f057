using UnityEngine;

[ExecuteInEditMode]
public class ChainAligner : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public GameObject[] planes;
    public float curveIntensity = 0.5f;

    public void AlignPlanes()
    {
        // At least two planes are needed, because each end plane aims at its neighbour.
        if (planes.Length < 2)
        {
            return;
        }

        // Coloca y alinea el primer plano con la dirección del segundo plano
        planes[0].transform.position = startPoint.position;
        // The end planes aim at their neighbours' computed positions, so a second
        // call gives the same rotation.
        planes[0].transform.rotation = Quaternion.LookRotation((PlanePosition(1) - planes[0].transform.position).normalized, Vector3.up);

        // Coloca y alinea el último plano con la dirección del penúltimo plano
        planes[planes.Length - 1].transform.position = endPoint.position;
        planes[planes.Length - 1].transform.rotation = Quaternion.LookRotation((planes[planes.Length - 1].transform.position - PlanePosition(planes.Length - 2)).normalized, Vector3.up);

        // Coloca y alinea los planos intermedios con base tanto en algunos superiores como inferiores
        for (int i = 1; i < planes.Length - 1; i++)
        {
            Vector3 calculatedPosition = SShapeCurve(startPoint.position, endPoint.position, i, planes.Length, curveIntensity);

            // Asegura que y sea la misma que startPoint
            calculatedPosition.y = startPoint.position.y;

            planes[i].transform.position = calculatedPosition;

            // Calcula la rotación basada en la dirección al plano anterior y al siguiente
            Vector3 previousPlanePosition = planes[i - 1].transform.position;
            // planes[i-1] has already been moved in this pass; planes[i+1] may not have been, so
            // its computed position is used.
            Vector3 nextPlanePosition = PlanePosition(i + 1);
            Vector3 directionToNext = (nextPlanePosition - previousPlanePosition).normalized;
            planes[i].transform.rotation = Quaternion.LookRotation(directionToNext, Vector3.up);
        }
    }

    private Vector3 PlanePosition(int index)
    {
        if (index == 0)
        {
            return startPoint.position;
        }
        if (index == planes.Length - 1)
        {
            return endPoint.position;
        }
        Vector3 position = SShapeCurve(startPoint.position, endPoint.position, index, planes.Length, curveIntensity);
        position.y = startPoint.position.y;
        return position;
    }

    private Vector3 SShapeCurve(Vector3 start, Vector3 end, int index, int total, float intensity)
    {
        // Runs from 0 to 1. total is at least 2 here, so there is no division by zero.
        float fraction = (float)index / (total - 1);
        float curveFraction = Mathf.Sin(fraction * Mathf.PI) * intensity;
        Vector3 straightPosition = Vector3.Lerp(start, end, fraction);
        Vector3 direction = end - start;
        // This gives a horizontal sideways axis. If start to end is vertical, the cross product is
        // zero and no curve offset is applied.
        direction = Vector3.Cross(direction.normalized, Vector3.up);
        Vector3 curveOffset = direction.normalized;
        float secondCurveFraction = Mathf.Cos(fraction * Mathf.PI * 2) * intensity * 0.5f;

        // For example, with 5 planes and intensity 0.5: index 1 gets 0.354+0, index 2 gets
        // 0.5-0.25=0.25, and index 3 gets 0.354.
        return straightPosition + curveOffset * (curveFraction + secondCurveFraction);
    }
}

/*
 * Extension method that tests whether a renderer's world bounding box is inside, or crosses, a
 * camera's view frustum.
 */
using UnityEngine;

public static class RendererExtensions {
    public static bool IsVisibleFrom(
        this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}

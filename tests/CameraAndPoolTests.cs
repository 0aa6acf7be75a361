/*
 * Tests camera frustum arithmetic, a billboard that copies the main camera's rotation, and pooled
 * objects that a DelayedDestroy returns to the pool after a delay in scaled or unscaled time.
 */
using TORVEVIK.UnityToolkit;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine;
using Xunit;

public class CameraAndPoolTests
{
    [Fact]
    public void FrustumAtDepthAndCameraZForWidth()
    {
        // With a 60 degree field of view and a distance of 10 to z 0, the height is 2 * 10 *
        // tan(30°) = 11.547 and the width at aspect 2 is 23.094.
        var camera = new GameObject().AddComponent<Camera>();
        camera.fieldOfView = 60f;
        camera.aspect = 2f;
        camera.transform.position = new Vector3(0f, 1f, -10f);
        Assert.Equal(11.547f, CameraUtils.GetFrustumHeightAtZ(camera, 0f), 3);
        Assert.Equal(23.094f, CameraUtils.GetFrustumWidthAtZ(camera, 0f), 3);
        var bounds = CameraUtils.GetCamBounds(camera, 0f);
        // With the camera at y 1 and a half height of 5.774, top is 6.774 and bottom is -4.774.
        Assert.Equal((6.774f, -4.774f), ((float)System.Math.Round(bounds.top, 3), (float)System.Math.Round(bounds.bottom, 3)));
        // A width of 30 at aspect 2 means a height of 15, which needs a distance of 15 / (2 tan
        // 30°) ≈ 12.990 from z 5.
        camera.transform.position = new Vector3(0f, 0f, CameraUtils.GetCamZForFrustumWidthAtZ(camera, 5f, 30f));
        Assert.Equal(30f, CameraUtils.GetFrustumWidthAtZ(camera, 5f), 3);
    }

    [Fact]
    public void BillboardTakesTheMainCameraRotation()
    {
        var cameraObject = new GameObject { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        var billboard = new GameObject().AddComponent<FacingCamera>();
        // A rotation of 90 degrees about the y axis.
        cameraObject.transform.rotation = new Quaternion(0f, 0.7071068f, 0f, 0.7071068f);
        EngineLoop.RunFrame(0.1f);
        Assert.Equal(cameraObject.transform.rotation, billboard.transform.rotation);
        // Destroys both objects and runs a frame so the tagged camera and the billboard do not
        // stay in the scene.
        Object.Destroy(billboard.gameObject);
        Object.Destroy(cameraObject);
        EngineLoop.RunFrame(0.1f);
    }

    /// <summary>
    /// The prefab is inactive and holds a one-second DelayedDestroy.
    /// </summary>
    private static GameObject Prefab(bool unscaledTime)
    {
        var prefab = new GameObject();
        prefab.SetActive(false);
        var delayed = prefab.AddComponent<DelayedDestroy>();
        delayed.delay = 1f;
        delayed.unscaledTime = unscaledTime;
        return prefab;
    }

    [Fact]
    public void DelayedDestroyReturnsToThePoolAfterItsDelay()
    {
        var prefab = Prefab(false);
        var obj = PoolsManager.GetObject(prefab);
        // 0.6 s is short of the one-second delay; by 1.2 s the object is deactivated rather than
        // destroyed.
        EngineLoop.RunFrame(0.6f);
        Assert.True(obj.activeSelf);
        EngineLoop.RunFrame(0.6f);
        Assert.False(obj.activeSelf);

        // Getting the prefab again hands back the same pooled object, reactivated, and its delay
        // starts over from zero.
        Assert.Same(obj, PoolsManager.GetObject(prefab));
        Assert.True(obj.activeSelf);
        EngineLoop.RunFrame(0.6f);
        Assert.True(obj.activeSelf);
        EngineLoop.RunFrame(0.6f);
        Assert.False(obj.activeSelf);
    }

    [Fact]
    public void OnlyUnscaledTimerRunsWhileTimeIsStopped()
    {
        var scaled = PoolsManager.GetObject(Prefab(false));
        var unscaled = PoolsManager.GetObject(Prefab(true));
        // With the time scale at 0, the 2-second frame advances only the unscaled timer past its
        // delay; the scale is put back even if the frame throws.
        Time.timeScale = 0f;
        try
        {
            EngineLoop.RunFrame(2f);
        }
        finally
        {
            Time.timeScale = 1f;
        }
        Assert.Equal((true, false), (scaled.activeSelf, unscaled.activeSelf));
    }
}

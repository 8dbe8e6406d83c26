/*
 * Writes scene statistics into a text field each frame, and flags a garbage collection for half a
 * second whenever the managed heap size falls below the previous frame's reading.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

public class PerformanceMonitor : MonoBehaviour
{
    public TextMeshProUGUI tmpText;
    private float gcDisplayTimer;
    private const float gcDisplayDuration = 0.5f;
    private long lastMemory;

    void Update()
    {
        long totalMemory = System.GC.GetTotalMemory(false);

        if (totalMemory < lastMemory)
        {
            gcDisplayTimer = gcDisplayDuration;
        }

        // Only meshes with a CPU-readable shared mesh are counted; triangles holds three indices
        // per triangle, so a 36-index cube adds 12.
        int triangleCount = SceneManager.GetActiveScene().GetRootGameObjects()
            .Sum(go => go.GetComponentsInChildren<MeshFilter>()
            .Where(mf => mf.sharedMesh != null && mf.sharedMesh.isReadable)
            .Sum(mf => mf.sharedMesh.triangles.Length / 3));

        int vertexCount = SceneManager.GetActiveScene().GetRootGameObjects()
            .Sum(go => go.GetComponentsInChildren<MeshFilter>()
            .Where(mf => mf.sharedMesh != null && mf.sharedMesh.isReadable)
            .Sum(mf => mf.sharedMesh.vertexCount));

        // メモリと描画オブジェクトのデータを取得
        long monoMemory = Profiler.GetMonoUsedSizeLong();

        int activeObjectCount = FindObjectsOfType<GameObject>().Count(go => go.activeInHierarchy);

        // UIの更新
        tmpText.text = string.Format("Triangles : {0}\nVertices  : {1}\nTotal Memory : {2} bytes\nMono Memory  : {3} bytes\nActive Game Objects  : {4}",
            triangleCount, vertexCount, totalMemory, monoMemory, activeObjectCount);

        if (gcDisplayTimer > 0)
        {
            // The freed amount is taken against the previous frame, so on later frames of the half
            // second it shows the change between those two frames instead.
            tmpText.text += "\n\nGC OCCURRED!\nGC Memory : " + (lastMemory - totalMemory) + " bytes";
            gcDisplayTimer -= Time.deltaTime;
        }

        lastMemory = totalMemory;
    }
}

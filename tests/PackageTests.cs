/*
 * Checks package examples against the Player scene: Benchmark03's label spawning,
 * MaterialFactory's per-shader cache and its disposal, and ExampleWheelController's response to
 * arrow keys. Spawned objects are found by scanning Engine.objects, and label colours are compared
 * with an opaque yellow.
 */
using System;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>The package examples.</summary>
public class PackageTests : GameTest
{
    static readonly Color yellow = new Color(1, 1, 0, 1);

    /// <summary>
    /// Spawn type 0 yields three centred TextMeshPro "@" labels of size 96. Type 1 yields three
    /// TextMesh labels that use the benchmark's font and share its material. Both kinds are yellow.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void Benchmark03SpawnsYellowAtLabelsOfItsSpawnType(int spawnType)
    {
        var benchmark = Add<Benchmark03>("Benchmark");
        benchmark.SpawnType = spawnType;
        benchmark.NumberOfNPC = 3;
        // The font is given a material so the TextMesh renderers can be checked for sharing it.
        benchmark.TheFont = new Font { material = new Material(Shader.Find("UI/Default")) };
        Engine.Frame(0.02f);
        // Only "@" texts are kept, so other TextMeshPro objects in the scene are not counted.
        var pro = Engine.objects.Select(o => o.GetComponent<TextMeshPro>()).Where(t => t != null && t.text == "@").ToList();
        var mesh = Engine.objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).ToList();
        Assert.Equal(spawnType == 0 ? 3 : 0, pro.Count);
        Assert.Equal(spawnType == 0 ? 0 : 3, mesh.Count);
        Assert.All(pro, text => Assert.True(text.alignment == TextAlignmentOptions.Center && text.fontSize == 96));
        Assert.All(pro, text => Assert.Equal(yellow, text.color));
        Assert.All(mesh, text => Assert.True(text.text == "@" && text.fontSize == 96 && text.anchor == TextAnchor.MiddleCenter));
        Assert.All(mesh, text => Assert.Equal(yellow, text.color));
        Assert.All(mesh, text => Assert.Same(benchmark.TheFont, text.font));
        Assert.All(mesh, text => Assert.Same(benchmark.TheFont.material, text.GetComponent<Renderer>().sharedMaterial));
    }

    /// <summary>
    /// Get names each material "PostFX - " followed by the last segment of the shader path, marks
    /// it DontSave and returns the same instance for a repeated shader name. A missing shader
    /// throws ArgumentException. After Dispose and one frame the old material compares null, and
    /// Get builds a new one.
    /// </summary>
    [Fact]
    public void MaterialFactoryMakesOneDontSaveMaterialPerShaderAndDisposeDestroysThem()
    {
        var factory = new MaterialFactory();
        var color = factory.Get("Unlit/Color");
        Assert.Equal("PostFX - Color", color.name);
        Assert.Equal(HideFlags.DontSave, color.hideFlags);
        Assert.Same(color, factory.Get("Unlit/Color"));
        Assert.Equal("PostFX - Standard", factory.Get("Standard").name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        Engine.Frame(0.02f);
        Assert.True(color == null);
        var fresh = factory.Get("Unlit/Color");
        Assert.NotSame(color, fresh);
        Assert.True(fresh != null);
    }

    /// <summary>
    /// With acceleration 10, one second of Up gives -10 angular velocity on x, and Down gives +10.
    /// The motion amount reaches 0.1 times the sign after one second. It stays clamped at 0.25
    /// times the sign after four seconds, with the key held throughout.
    /// </summary>
    [Theory]
    [InlineData(KeyCode.UpArrow, 1)]
    [InlineData(KeyCode.DownArrow, -1)]
    public void WheelTurnsArrowsIntoTorqueAndAClampedMotionAmount(KeyCode key, int sign)
    {
        var wheel = Add<ExampleWheelController>("Wheel");
        wheel.gameObject.AddComponent<Rigidbody>();
        wheel.acceleration = 10f;
        wheel.motionVectorRenderer = wheel.gameObject.AddComponent<MeshRenderer>();
        int motion = Shader.PropertyToID("_MotionAmount");
        Input.SetKey(key, true);
        Run(1f);
        Assert.Equal(-10f * sign, wheel.GetComponent<Rigidbody>().angularVelocity.x, 2);
        Assert.Equal(0.1f * sign, wheel.motionVectorRenderer.material.GetFloat(motion), 3);
        Run(3f);
        Assert.Equal(0.25f * sign, wheel.motionVectorRenderer.material.GetFloat(motion));
    }
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Testes
{
    public Testes() { Host.Clear(); }

    static void Rodar(int quadros, params string[] teclas)
    {
        for(int i = 0; i < quadros; i++) Host.Frame(teclas);
    }

    static GameObject Chao()
    {
        var chao = new GameObject("Chao");
        chao.transform.position = new Vector3(0, -0.5f, 0);
        chao.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        return chao;
    }

    static GameObject Jogador(float z)
    {
        var j = new GameObject("Jogador");
        j.tag = "Player";
        j.transform.position = new Vector3(0, 0.1f, z);
        j.AddComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
        j.AddComponent<Rigidbody>();
        j.AddComponent<Animation>();
        j.AddComponent<MeshRenderer>();
        j.AddComponent<MovePlayer>().txt = new GameObject("HUD").AddComponent<Text>();
        return j;
    }

    [Fact]
    public void PlayerRunsAndJumpsFromTheGround()
    {
        Chao();
        var j = Jogador(0);
        Rodar(10, "right");
        Assert.True(j.transform.position.z > 1);
        Assert.Equal("correndo", j.GetComponent<Animation>().playing);
        Assert.Equal("1", GameObject.Find("HUD").GetComponent<Text>().text);
        Rodar(10, "x");
        Assert.True(j.transform.position.y > 1);
        Assert.Equal("pulo", j.GetComponent<Animation>().playing);
    }
}

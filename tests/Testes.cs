using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the smallest scene its job needs, on a ground whose top is at y = 0, and reads what the
// stand-in prints (sounds; objects shown, hidden, destroyed; scenes loaded).
public class Testes
{
    readonly StringWriter saida = new StringWriter();

    public Testes()
    {
        Host.Clear();
        Console.SetOut(saida);
        Fase.Bloco("Chao", -0.5f, 0, 1, 40);
    }

    static void Rodar(int quadros, params string[] teclas)
    {
        for(int i = 0; i < quadros; i++) Host.Frame(teclas);
    }

    // Job 1
    [Fact]
    public void PlayerRunsAndJumpsOnlyFromTheGround()
    {
        var j = Fase.Jogador(0);
        Rodar(10, "right");
        Assert.True(j.transform.position.z > 1);
        Assert.Equal("correndo", j.GetComponent<Animation>().playing);
        Assert.Equal("1", GameObject.Find("HUD").GetComponent<Text>().text);
        Rodar(10, "x");
        Assert.True(j.transform.position.y > 1);
        Assert.Equal("pulo", j.GetComponent<Animation>().playing);
        Rodar(40);
        Rodar(1, "x");
        Assert.True(j.GetComponent<Rigidbody>().velocity.y < 0);
    }

    // Job 5
    [Fact]
    public void BulletFliesForItsTimeAndHurtsThePlayer()
    {
        var j = Fase.Jogador(0);
        var bala = GameObject.Instantiate(Fase.Bala(), new Vector3(0, 1, 3), Quaternion.Euler(0, 180, 0));
        var longe = GameObject.Instantiate(Fase.Bala(), new Vector3(0, 1, 5), Quaternion.Euler(0, 0, 0));
        Rodar(40);
        Assert.Equal(0, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound impacto", saida.ToString());
        Assert.DoesNotContain(bala, Host.objects);
        Assert.Contains(longe, Host.objects);
        Rodar(120);
        Assert.DoesNotContain(longe, Host.objects);
    }

    // Job 6
    [Fact]
    public void ShooterTurnsToItsTargetAndFiresWithItsSound()
    {
        var e = Fase.Inimigo(2, 0);
        e.alvo = new GameObject("Alvo").transform;
        e.alvo.position = new Vector3(0, 1, -5);
        e.distancia = 8;
        e.arma = new[] { Fase.Bala() };
        e.LocalDaArma = new GameObject("Arma").transform;
        e.LocalDaArma.position = new Vector3(0, 1, -1);
        Rodar(60);
        Assert.Equal(180, e.transform.eulerAngles.y, 1);
        Assert.DoesNotContain("sound tiro", saida.ToString());
        Rodar(100);
        Assert.Equal(3, Host.objects.Count(o => o.name == "Bala"));
        Assert.Equal(2, saida.ToString().Split("sound tiro").Length - 1);
    }

    [Fact]
    public void TouchingAnEnemyCostsLifeWithItsSound()
    {
        var j = Fase.Jogador(0);
        j.GetComponent<MovePlayer>().vida = 3;
        Fase.Inimigo(1, 2);
        Rodar(10, "right");
        Assert.Equal(2, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound toque", saida.ToString());
    }

    // Job 8
    [Fact]
    public void LifePickupSpinsGivesLifeAndGoes()
    {
        var j = Fase.Jogador(0);
        var vida = Fase.Bloco("Vida", 0.5f, 2, 0.8f, 0.8f, true);
        vida.AddComponent<AudioSource>();
        var life = vida.AddComponent<Life>();
        life.vel = 90;
        life.life = 1;
        life.SE = Fase.Som("vida");
        Rodar(2);
        Assert.NotEqual(0, vida.transform.eulerAngles.y);
        Rodar(15, "right");
        Assert.Equal(2, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound vida", saida.ToString());
        Assert.DoesNotContain(vida, Host.objects);
    }

    // Job 11
    [Fact]
    public void DeadKillsThePlayerSwapsMusicShowsTheScreenAndRestarts()
    {
        Host.scenes["Fase"] = () => { };
        var j = Fase.Jogador(0);
        new GameObject("Main Camera").AddComponent<MyCam>().alvo = j.transform;
        var bgm = new GameObject("BGM");
        var dead = Fase.Bloco("Lava", 0.5f, 2).AddComponent<Dead>();
        dead.NomeCena = "Fase";
        dead.TelaDeGameOver = new GameObject("Tela");
        dead.TelaDeGameOver.SetActive(false);
        dead.MusicaDeGameOver = new GameObject("Musica");
        dead.MusicaDeGameOver.SetActive(false);
        Rodar(10, "right");
        Assert.Equal(0, j.GetComponent<MovePlayer>().vida);
        Assert.True(dead.MusicaDeGameOver.activeSelf);
        Assert.False(bgm.activeSelf);
        Assert.False(dead.TelaDeGameOver.activeSelf);
        Rodar(110);
        Assert.True(dead.TelaDeGameOver.activeSelf);
        Rodar(1, "c");
        Assert.Contains("loaded Fase", saida.ToString());
    }
}

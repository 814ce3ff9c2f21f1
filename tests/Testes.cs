/*
 * Drives the src/ scripts through the stubbed host. Each test places objects with Fase's builders
 * or by hand, sets script fields, steps whole frames with Rodar, then checks positions,
 * velocities, life values, active flags, Host.objects and the captured console text. Every frame
 * is 0.02 s, so 50 frames make one second. Host.Clear does not empty Host.scenes, so tests that
 * reload a scene register a builder under its name first.
 */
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

    /// <summary>
    /// xUnit makes a fresh instance for every test, so this runs before each one. It empties Host
    /// and routes the console into saida. It then lays the ground: height 1 centred at y = -0.5
    /// puts its top at 0, and larg 40 spans z from -20 to 20.
    /// </summary>
    public Testes()
    {
        Host.Clear();
        Console.SetOut(saida);
        Fase.Bloco("Chao", -0.5f, 0, 1, 40);
    }

    /// <summary>
    /// The same keys are held every frame. GetKeyDown compares with the previous frame, so a key
    /// held through a whole call is down only on its first frame, and not even then if the frame
    /// before also held it.
    /// </summary>
    static void Rodar(int quadros, params string[] teclas)
    {
        for(int i = 0; i < quadros; i++) Host.Frame(teclas);
    }

    [Fact]
    public void PlayerRunsAndJumpsOnlyFromTheGround()
    {
        // The capsule is centred 0.9 above a position at y = 0.1 and has half height 1, so its
        // bottom rests at y = 0 and its top is at 2.
        var j = Fase.Jogador(0);
        Rodar(10, "right");
        Assert.True(j.transform.position.z > 1);
        Assert.Equal("correndo", j.GetComponent<Animation>().playing);
        Assert.Equal("1", GameObject.Find("HUD").GetComponent<Text>().text);
        // x is held for 10 frames but is down only on the first; that press must lift the player
        // above y = 1 within these 0.2 s.
        Rodar(10, "x");
        Assert.True(j.transform.position.y > 1);
        Assert.Equal("pulo", j.GetComponent<Animation>().playing);
        // After 40 idle frames (0.8 s), one frame with x must leave the body moving downward.
        Rodar(40);
        Rodar(1, "x");
        Assert.True(j.GetComponent<Rigidbody>().velocity.y < 0);
    }

    [Fact]
    public void StunHoldsThePlayerAndDeathLiftsItOutOfPlay()
    {
        var j = Fase.Jogador(0);
        var cam = new GameObject("Main Camera").AddComponent<MyCam>();
        cam.alvo = j.transform;
        // With stun set, 20 frames of right must leave z at exactly 0, and the next 10 must move
        // the player.
        j.GetComponent<MovePlayer>().stun = true;
        Rodar(20, "right");
        Assert.Equal(0, j.transform.position.z);
        Rodar(10, "right");
        Assert.True(j.transform.position.z > 0);
        // At zero life the player must rise above its start of y = 0.1 within 5 frames, with the
        // camera script and the player's collider turned off.
        j.GetComponent<MovePlayer>().vida = 0;
        Rodar(5);
        Assert.True(j.transform.position.y > 0.2f);
        Assert.False(cam.enabled);
        Assert.False(j.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void SecondControllerRunsJumpsSeesAheadHaltsAndDies()
    {
        var o = new GameObject("Controles");
        // The default capsule has half height 1 and is centred on the position, so y = 1 rests its
        // bottom on the ground.
        o.transform.position = new Vector3(0, 1, 0);
        o.AddComponent<CapsuleCollider>();
        var rb = o.AddComponent<Rigidbody>();
        o.AddComponent<MeshRenderer>();
        var c = o.AddComponent<Controles>();
        c.velocidade = 5;
        // Height 40 centred at y = 20 makes the wall span y 0 to 40 and z 4.5 to 5.5.
        Fase.Bloco("Parede", 20, 5, 40);
        Rodar(10, "right");
        Assert.True(c.inimigoProximo);
        Rodar(1, "x");
        // The frame on which x goes down must set the vertical velocity to exactly 16.
        Assert.Equal(16, rb.velocity.y);
        Rodar(40, "right");
        // Pressed against the wall, the centre would stop at z = 4.0 (face 4.5 less half width
        // 0.5). The range 3.4 to 3.6 requires the body to halt short of that.
        Assert.InRange(o.transform.position.z, 3.4f, 3.6f);
        c.vida = 0;
        Rodar(1);
        Assert.False(o.GetComponent<MeshRenderer>().enabled);
        Assert.True(rb.isKinematic);
        Assert.False(o.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void CameraKeepsBehindAndAboveItsTarget()
    {
        var cam = new GameObject("Main Camera").AddComponent<MyCam>();
        cam.alvo = new GameObject("Alvo").transform;
        cam.alvo.position = new Vector3(0, 1, 3);
        cam.dist = 10;
        cam.alt = 2;
        Rodar(1);
        // Worked: target (0, 1, 3) with dist 10 and alt 2 gives z = 3 - 10 = -7 and y = 1 + 2 = 3.
        Assert.Equal(-7, cam.transform.position.z);
        Assert.Equal(3, cam.transform.position.y);
    }

    [Fact]
    public void QuestionBlockHitFromBelowShowsItsItemOnce()
    {
        Fase.Jogador(0);
        // The box spans y 3 to 4 at z 0, straight above the player, whose top is at 2.
        var caixa = Fase.Bloco("Caixa", 3.5f, 0).AddComponent<Box>();
        caixa.isBox = true;
        caixa.item = new GameObject("Item");
        caixa.item.SetActive(false);
        caixa.mat = new Material();
        var mr = caixa.gameObject.AddComponent<MeshRenderer>();
        // One key-down gives one jump. Afterwards the item must show and the Box component must be
        // gone; Host.Frame removes a destroyed component from its object.
        Rodar(30, "x");
        Assert.Same(caixa.mat, mr.material);
        Assert.True(caixa.item.activeSelf);
        Assert.Null(caixa.gameObject.GetComponent<Box>());
    }

    [Fact]
    public void BrickBreaksFromBelowButNotFromTheSide()
    {
        Fase.Jogador(0);
        // The side block spans z 1.5 to 2.5 at ground level. Running right therefore stops the
        // player's centre at z = 1.0, right under the upper block, which spans z 0.5 to 1.5 and y
        // 4 to 5.
        var lado = Fase.Bloco("Lado", 0.5f, 2);
        lado.AddComponent<Box>();
        var cima = Fase.Bloco("Cima", 4.5f, 1);
        cima.AddComponent<Box>();
        Rodar(20, "right");
        Rodar(30, "x");
        Assert.Contains(lado, Host.objects);
        Assert.DoesNotContain(cima, Host.objects);
    }

    [Fact]
    public void BulletFliesForItsTimeAndHurtsThePlayer()
    {
        var j = Fase.Jogador(0);
        // Turned 180 degrees about y, this bullet faces -z toward the player; the second faces +z,
        // away. Each Fase.Bala prefab stays in the scene inactive, while the stub's Instantiate
        // makes active copies.
        var bala = GameObject.Instantiate(Fase.Bala(), new Vector3(0, 1, 3), Quaternion.Euler(0, 180, 0));
        var longe = GameObject.Instantiate(Fase.Bala(), new Vector3(0, 1, 5), Quaternion.Euler(0, 0, 0));
        Rodar(40);
        Assert.Equal(0, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound impacto", saida.ToString());
        Assert.DoesNotContain(bala, Host.objects);
        // The impact sound plays from PlayClipAtPoint's own object, which remains after the bullet
        // is destroyed.
        Assert.Contains(Host.objects, o => o.GetComponent<AudioSource>()?.isPlaying == true);
        Assert.Contains(longe, Host.objects);
        // 40 + 120 frames make 3.2 s, past the bullets' tempoMax of 3, so the bullet that hit
        // nothing must be gone too.
        Rodar(120);
        Assert.DoesNotContain(longe, Host.objects);
    }

    [Fact]
    public void SilentBulletStillHurtsAnEnemyAndGoes()
    {
        var inimigo = Fase.Inimigo(1, 0);
        var bala = GameObject.Instantiate(Fase.Bala(), new Vector3(0, 1, 3), Quaternion.Euler(0, 180, 0));
        // With no clip, the hit must still take the enemy's single point of life (VidaMax 1 from
        // Fase.Inimigo) and remove the bullet, without printing an impact sound.
        bala.GetComponent<Bullet>().SE = null;
        Rodar(30);
        Assert.Equal(0, inimigo.GetComponent<EnmLife>().Vida);
        Assert.DoesNotContain(bala, Host.objects);
        Assert.DoesNotContain("sound impacto", saida.ToString());
    }

    [Fact]
    public void EnemiesPatrolTurnAndJumpWithThePlayer()
    {
        // Each enemy's centre is at y = 1 with half height 1, so it stands on the ground.
        var um = Fase.Inimigo(1, 0).transform;
        var tres = Fase.Inimigo(3, 10);
        Fase.Inimigo(0, -15);
        Rodar(50);
        Assert.True(um.position.z < -1);
        // 50 frames are 1 s. Type 1 must be below z = -1 by then, and its z must grow between
        // frames 100 and 120.
        Rodar(50);
        float z = um.position.z;
        Rodar(20);
        Assert.True(um.position.z > z);
        // On the frame x goes down, the type 3 enemy's vertical velocity must be exactly 3.
        Rodar(1, "x");
        Assert.Equal(3, tres.GetComponent<Rigidbody>().velocity.y);
        // Across all 121 frames, exactly one printed line may read sound morte.
        Assert.Single(saida.ToString().Split('\n'), l => l == "sound morte");
    }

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
        // The target is 5 away, inside distancia 8. In 60 frames (1.2 s, under the 1.5 s tempoMax
        // from Fase.Inimigo) the shooter must turn to yaw 180, checked to one decimal place, and
        // fire nothing.
        Rodar(60);
        Assert.Equal(180, e.transform.eulerAngles.y, 1);
        Assert.DoesNotContain("sound tiro", saida.ToString());
        Rodar(100);
        // The three objects named Bala are the inactive prefab plus two copies, since the stub's
        // Instantiate keeps the name. By 3.2 s, two sound tiro lines must have been printed.
        Assert.Equal(3, Host.objects.Count(o => o.name == "Bala"));
        Assert.Equal(2, saida.ToString().Split("sound tiro").Length - 1);
    }

    [Fact]
    public void TouchingAnEnemyCostsLifeWithItsSound()
    {
        var j = Fase.Jogador(0);
        j.GetComponent<MovePlayer>().vida = 3;
        // One touch must take exactly one point (dano 1), so life goes from 3 to 2.
        Fase.Inimigo(1, 2);
        Rodar(10, "right");
        Assert.Equal(2, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound toque", saida.ToString());
    }

    [Fact]
    public void EnemyLifeStartsFullAndTheEnemyLeavesAtZero()
    {
        var vida = Fase.Inimigo(1, 0).GetComponent<EnmLife>();
        vida.VidaMax = 3;
        // The first frame runs Start, which must fill Vida from VidaMax.
        Rodar(1);
        Assert.Equal(3, vida.Vida);
        vida.Vida = 0;
        Rodar(1);
        Assert.False(vida.gameObject.activeSelf);
    }

    [Fact]
    public void LifePickupSpinsGivesLifeAndGoes()
    {
        var j = Fase.Jogador(0);
        var vida = Fase.Bloco("Vida", 0.5f, 2, 0.8f, 0.8f, true);
        var life = vida.AddComponent<Life>();
        life.vel = 90;
        life.life = 1;
        life.SE = Fase.Som("vida");
        // With vel 90, two frames must already turn the pickup away from zero yaw.
        Rodar(2);
        Assert.NotEqual(0, vida.transform.eulerAngles.y);
        Rodar(15, "right");
        // Read with the PowerUp test below: life 1 gives 2 and life 2 gives 3, both from the same
        // starting life.
        Assert.Equal(2, j.GetComponent<MovePlayer>().vida);
        Assert.Contains("sound vida", saida.ToString());
        Assert.DoesNotContain(vida, Host.objects);
        Assert.Contains(Host.objects, o => o.GetComponent<AudioSource>()?.isPlaying == true);
    }

    [Fact]
    public void PowerUpChangesLifeAndGoes()
    {
        var j = Fase.Jogador(0);
        var item = Fase.Bloco("Cogumelo", 0.5f, 2, 0.8f, 0.8f, true);
        item.AddComponent<PowerUp>().life = 2;
        Rodar(15, "right");
        Assert.Equal(3, j.GetComponent<MovePlayer>().vida);
        Assert.DoesNotContain(item, Host.objects);
    }

    [Fact]
    public void GameOverKillsThePlayerSwapsMusicShowsTheScreenAndRestarts()
    {
        // Host.Load indexes the scenes dictionary, so the name must be registered; an empty
        // builder lets the restart run.
        Host.scenes["Fase"] = () => { };
        var j = Fase.Jogador(0);
        new GameObject("Main Camera").AddComponent<MyCam>().alvo = j.transform;
        var g = Fase.Bloco("Buraco", 0.5f, 2).AddComponent<GameOver>();
        g.NomeCena = "Fase";
        g.MusicaDeFundo = new GameObject("Fundo");
        g.TelaDeGameOver = new GameObject("Tela");
        g.TelaDeGameOver.SetActive(false);
        g.MusicaDeGameOver = new GameObject("Musica");
        g.MusicaDeGameOver.SetActive(false);
        // The hole block is solid and stands in the player's path. This box has a body, starts
        // centred at 1.6 and settles on the hole's top at y = 1; it must be destroyed when the
        // player dies.
        var caixa = Fase.Bloco("Caixa", 1.6f, 2, 1, 1, false, true);
        Rodar(10, "right");
        Assert.Equal(0, j.GetComponent<MovePlayer>().vida);
        Assert.DoesNotContain(caixa, Host.objects);
        Assert.True(g.MusicaDeGameOver.activeSelf);
        Assert.False(g.MusicaDeFundo.activeSelf);
        Assert.False(g.TelaDeGameOver.activeSelf);
        // The screen must stay hidden right after the death and be shown within the next 110
        // frames (2.2 s). Then one frame of c must reload the scene.
        Rodar(110);
        Assert.True(g.TelaDeGameOver.activeSelf);
        Rodar(1, "c");
        Assert.Contains("loaded Fase", saida.ToString());
    }

    [Fact]
    public void DeadKillsThePlayerSwapsMusicShowsTheScreenAndRestarts()
    {
        Host.scenes["Fase"] = () => { };
        var j = Fase.Jogador(0);
        new GameObject("Main Camera").AddComponent<MyCam>().alvo = j.transform;
        // Dead is given no background-music field, yet the object named BGM must end up hidden.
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

    [Fact]
    public void PoleTakesThePlayerToTheDoorAndEndsTheLevel()
    {
        Host.scenes["Mario"] = () => { };
        var j = Fase.Jogador(0);
        var pole = Fase.Bloco("Mastro", 5, 2, 10, 1, true).AddComponent<Pole>();
        pole.player = j.transform;
        pole.porta = new GameObject("Porta").transform;
        pole.porta.position = new Vector3(0, 0, 5);
        pole.Texto = new GameObject("Texto");
        pole.Texto.AddComponent<Text>();
        pole.Texto.SetActive(false);
        pole.MusicaDeFundo = new GameObject("Fundo");
        pole.MusicaDeConclusao = new GameObject("Conclusao");
        pole.MusicaDeConclusao.SetActive(false);
        // Right reaches the pole trigger at z 2. Even with left held for 60 frames, the player
        // must end at the door, z 5 to 5.2, playing parado.
        Rodar(10, "right");
        Rodar(60, "left");
        Assert.InRange(j.transform.position.z, 5, 5.2f);
        Assert.Equal("parado", j.GetComponent<Animation>().playing);
        // SetActive prints the text of an object it shows, which is how the level-complete message
        // is read back here.
        Assert.Contains("shown Texto: - Fase Concluída -", saida.ToString());
        Assert.True(pole.MusicaDeConclusao.activeSelf);
        Assert.False(pole.MusicaDeFundo.activeSelf);
        Rodar(1, "c");
        Assert.Contains("loaded Mario", saida.ToString());
    }

    [Fact]
    public void ScenaryTriggerHidesTheListAndShowsItsOwn()
    {
        Fase.Jogador(0);
        var a = Fase.Bloco("Troca", 1, 2, 2, 1, true).AddComponent<ShowScenary>();
        a.cenarios = new[] { new GameObject("A").transform };
        a.cenarioP = new GameObject("B").transform;
        a.cenarioP.gameObject.SetActive(false);
        // The second trigger lists the first one's own scenery, so passing it at z = 5 must hide B
        // again.
        Fase.Bloco("Troca2", 1, 5, 2, 1, true).AddComponent<ShowScenary>().cenarios = new[] { a.cenarioP };
        Rodar(10, "right");
        Assert.False(a.cenarios[0].gameObject.activeSelf);
        Assert.True(a.cenarioP.gameObject.activeSelf);
        Rodar(30, "right");
        Assert.False(a.cenarioP.gameObject.activeSelf);
    }

    [Fact]
    public void SpiderWalksAndTurnsBeforeAWall()
    {
        // The spider spans y 0 to 0.5 and z -0.4 to 0.4, and the pipe spans z -2 to -1.
        var aranha = Fase.Bloco("Aranha", 0.25f, 0, 0.5f, 0.8f, false, true).AddComponent<Spider>();
        aranha.velocidade = 1;
        Fase.Bloco("Cano", 0.5f, -1.5f);
        // In 20 frames (0.4 s) the spider must pass z = -0.3 toward the pipe. Within 40 more
        // frames it must set MudarDirecao and cross back past 0.
        Rodar(20);
        Assert.True(aranha.transform.position.z < -0.3f);
        Rodar(40);
        Assert.True(aranha.MudarDirecao);
        Assert.True(aranha.transform.position.z > 0);
    }

    [Fact]
    public void SpiderIsStompedFromAboveAndStunsFromTheSide()
    {
        var j = Fase.Jogador(0);
        var mp = j.GetComponent<MovePlayer>();
        mp.vida = 3;
        // This spider at z 1.5 is met from the side: 8 frames of right must stun the player and
        // take one life.
        Fase.Bloco("Aranha", 0.25f, 1.5f, 0.5f, 0.8f, false, true).AddComponent<Spider>();
        Rodar(8, "right");
        Assert.True(mp.stun);
        Assert.Equal(2, mp.vida);
        var cima = Fase.Bloco("Aranha2", 0.25f, 10, 0.5f, 0.8f, false, true);
        cima.AddComponent<Spider>();
        // Worked: the capsule's bottom is at 0.6 + 0.9 - 1 = 0.5, and the spider's top at 0.25 +
        // 0.25 = 0.5. One gravity step makes them overlap least along y, so the player lands on
        // the spider. That stomp must set velocity.y to 6, remove the spider and cost no life.
        j.transform.position = new Vector3(0, 0.6f, 10);
        j.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        Rodar(1);
        Assert.Equal(6, j.GetComponent<Rigidbody>().velocity.y);
        Assert.DoesNotContain(cima, Host.objects);
        Assert.Equal(2, mp.vida);
    }
}

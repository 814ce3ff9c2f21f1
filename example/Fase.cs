// The start: plays Unity's part for one level. It builds the scene "Mario" from the scripts of src/, set up
// through their public fields as a scene would be, then runs one frame for each line read, holding the keys
// written on it (right, left, x, c), and prints the player's position, the HUD's life and the animation.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Fase
{
    public static void Main()
    {
        Host.scenes["Mario"] = Construir;
        Host.Load("Mario");
        string linha;
        for(int quadro = 1; (linha = Console.ReadLine()) != null; quadro++){
            Host.Frame(linha.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            var j = GameObject.FindWithTag("Player");
            var p = j.transform.position;
            Console.WriteLine($"{quadro}: posicao ({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) vida {GameObject.Find("HUD").GetComponent<Text>().text} {j.GetComponent<Animation>().playing}");
        }
    }

    // The level, laid along z so that right runs forward; the ground's top is at y = 0.
    static void Construir()
    {
        var jogador = Jogador(0);
        var cam = new GameObject("Main Camera").AddComponent<MyCam>();
        cam.alvo = jogador.transform;
        cam.dist = 10;
        cam.alt = 2;
        var bgm = new GameObject("BGM");
        Bloco("Chao", -5, 15.5f, 10, 41);
        Bloco("Chao2", -5, 53.5f, 10, 29);

        var cogumelo = Bloco("Cogumelo", 0.5f, 5.5f, 0.8f, 0.8f, true);
        cogumelo.AddComponent<PowerUp>().life = 1;
        cogumelo.SetActive(false);
        var caixa = Bloco("Caixa", 3.5f, 4).AddComponent<Box>();
        caixa.isBox = true;
        caixa.item = cogumelo;
        caixa.mat = new Material { name = "usado" };
        caixa.gameObject.AddComponent<MeshRenderer>();
        Bloco("Tijolo", 3.5f, 8).AddComponent<Box>();

        var vida = Bloco("Vida", 0.5f, 11, 0.8f, 0.8f, true);
        var life = vida.AddComponent<Life>();
        life.vel = 90;
        life.life = 1;
        life.SE = Som("vida");

        var cenario = Bloco("Troca", 2, 13, 4, 1, true).AddComponent<ShowScenary>();
        cenario.cenarios = new[] { new GameObject("CenarioA").transform };
        cenario.cenarioP = new GameObject("CenarioB").transform;
        cenario.cenarioP.gameObject.SetActive(false);

        Inimigo(1, 21);
        Inimigo(3, 25);
        Bloco("Plataforma", 3.5f, 17, 1, 2);
        var atirador = Inimigo(2, 17, 5);
        atirador.alvo = jogador.transform;
        atirador.distancia = 8;
        atirador.arma = new[] { Bala() };
        atirador.LocalDaArma = new GameObject("Arma").transform;
        atirador.LocalDaArma.position = new Vector3(0, 6.5f, 16);

        var tela = new GameObject("TelaDeGameOver");
        tela.AddComponent<Text>().text = "Game Over";
        tela.SetActive(false);
        var musica = new GameObject("MusicaDeGameOver");
        musica.SetActive(false);
        var gameOver = Bloco("Buraco", -3, 37.5f, 1, 3).AddComponent<GameOver>();
        gameOver.NomeCena = "Mario";
        gameOver.TelaDeGameOver = tela;
        gameOver.MusicaDeGameOver = musica;
        gameOver.MusicaDeFundo = bgm;
        var dead = Bloco("Lava", 0.25f, 42, 0.5f).AddComponent<Dead>();
        dead.NomeCena = "Mario";
        dead.TelaDeGameOver = tela;
        dead.MusicaDeGameOver = musica;

        Bloco("Cano", 0.5f, 48);
        Bloco("Cano2", 0.5f, 54);
        Bloco("Aranha", 0.25f, 51, 0.5f, 0.8f, false, true).AddComponent<Spider>().velocidade = 1;

        var pole = Bloco("Mastro", 5, 59, 10, 3, true).AddComponent<Pole>();
        pole.player = jogador.transform;
        pole.porta = new GameObject("Porta").transform;
        pole.porta.position = new Vector3(0, 0, 64);
        pole.MusicaDeFundo = bgm;
        pole.Texto = new GameObject("Texto");
        pole.Texto.AddComponent<Text>();
        pole.Texto.SetActive(false);
        pole.MusicaDeConclusao = new GameObject("MusicaDeConclusao");
        pole.MusicaDeConclusao.SetActive(false);
    }

    // A box larg wide and deep and alt tall, centred at (0, y, z).
    public static GameObject Bloco(string nome, float y, float z, float alt = 1, float larg = 1, bool gatilho = false, bool corpo = false)
    {
        var o = new GameObject(nome);
        o.transform.position = new Vector3(0, y, z);
        var c = o.AddComponent<BoxCollider>();
        c.size = new Vector3(larg, alt, larg);
        c.isTrigger = gatilho;
        if(corpo){
            o.AddComponent<Rigidbody>();
        }
        return o;
    }

    // The player stands on the ground at z, its position 0.1 above its feet, and has a HUD Text.
    public static GameObject Jogador(float z)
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

    // An enemy standing with its centre at height y, with its sounds: touch, death, shot.
    public static EnemyAI Inimigo(int tipo, float z, float y = 1)
    {
        var o = new GameObject("Inimigo" + tipo);
        o.tag = "Enemy";
        o.transform.position = new Vector3(0, y, z);
        o.AddComponent<CapsuleCollider>();
        o.AddComponent<Rigidbody>();
        o.AddComponent<AudioSource>();
        var e = o.AddComponent<EnemyAI>();
        e.tipoInimigo = tipo;
        e.velocidade = 2;
        e.tempoMax = 1.5f;
        e.dano = 1;
        e.SE = new[] { Som("toque"), Som("morte"), Som("tiro") };
        o.AddComponent<EnmLife>().VidaMax = 1;
        return e;
    }

    // The bullet prefab, kept out of play until it is copied.
    public static GameObject Bala()
    {
        var b = Bloco("Bala", 0, 0, 0.2f, 0.2f, true, true);
        b.GetComponent<Rigidbody>().useGravity = false;
        var bala = b.AddComponent<Bullet>();
        bala.tempoMax = 3;
        bala.velocidade = 8;
        bala.dano = 1;
        bala.SE = Som("impacto");
        b.SetActive(false);
        return b;
    }

    public static AudioClip Som(string nome) { return new AudioClip { name = nome }; }
}

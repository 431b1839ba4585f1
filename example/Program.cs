using System;
using UnityEngine;

/// <summary>
/// 起動：Unity の役。TitleScene と MainScene を登録して TitleScene を読み込み、
/// 標準入力のコマンドを 1 行ずつゲームに渡す（入力が尽きたら終わる）。
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (string output in Host.Command(line)) Console.WriteLine(output);
        }
    }
}

// Tp2Sdk: a plain stand-in for the anti-cheat SDK, written from the client's calls. It protects nothing and
// reports nothing; every call answers success. The client's Tp2GameStatus enum is its own type, so it comes
// in as an Enum.
using System;

public static class Tp2Sdk
{
    public static int Tp2Ioctl(string request) => 0;

    public static int Tp2SdkInitEx(int gameId, string appKey) => 0;

    public static int Tp2SetGamestatus(Enum status) => 0;

    public static int Tp2UserLogin(int accountType, int worldId, string openId, string roleId) => 0;
}

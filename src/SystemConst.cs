/*
 * Holds identity strings and links for the game: its name, package id, a version label, portal
 * pages in web and mobile forms, and Play Store addresses. The store addresses are built by
 * appending the package id to the store prefixes.
 */
using UnityEngine;

public sealed class SystemConst
{
    public const string GAME_NAME = "dinobattlearena";
    public const string GMAE_ID = "com.example.dinobattlearena";

    // 버전
    public const string VERSTION = "1.0.0";

    // 아이디
    private const string GOM_NUM = "0";

    // 홈페이지
    public const string MELVOLIN_LINK_W_KR = "http://www.portal.example/";
    public const string MELVOLIN_LINK_M_KR = "http://m.portal.example/";
    public const string MELVOLIN_LINK_W_EN = "http://en.portal.example/";
    public const string MELVOLIN_LINK_M_EN = "http://m.portal.example/?lang=en";
    /// <summary>
    /// The download link is assembled at compile time by appending GOM_NUM to the link text.
    /// </summary>
    public const string MELVOLIN_DOWNLOAD_LINK = "http://m.portal.example/detail.html?game_id=" + GOM_NUM;

    // 플레이 스토어
    public const string PLAY_STORE_W = "https://play.google.com/store/apps/details?id=";
    public const string PLAY_STORE_M = "market://details?id=";
    public const string PLAY_STORE_W_GAME = PLAY_STORE_W + GMAE_ID;
    public const string PLAY_STORE_M_GAME = PLAY_STORE_M + GMAE_ID;
}

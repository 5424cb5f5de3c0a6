namespace GooglePlayGames.BasicApi
{
}

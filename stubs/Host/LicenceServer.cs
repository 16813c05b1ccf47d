// Заглушка (stand-in) сервера лицензий платформы: сервер здесь недоступен, поэтому лицензия всегда отклоняется.
namespace ceHost
{
    /// <summary>Заглушка сервера лицензий: сервер здесь недоступен, поэтому лицензия всегда отклоняется</summary>
    public static class LicenceServer
    {
        public static bool Check(int licenceId, out string answer)
        {
            answer = "Лицензия " + licenceId + " не подтверждена: сервер лицензий недоступен";
            return false;
        }
    }
}

/*
 * Adds values to an ODBC command as parameters named @p1, @p2 and so on, continuing after any
 * parameters already present.
 */
using System.Data.Odbc;
using System.Linq;


namespace CYTETEC.BagUpdate
{
    public static class OdbcCommandExtensions
    {
        public static void AddParameters(
            this OdbcCommand command,
            params object[] parameters)
        {
            // The id is read lazily while the foreach adds each parameter, so it grows by one per
            // value. E.g. with two existing parameters, three values become @p3, @p4 and @p5.
            // Materializing this sequence first would give every value the same id.
            var parameterWaardenMetId =
                parameters.Select(
                    parameterWaarde =>
                    new
                    {
                        parameterWaarde,
                        id = 1 + command.Parameters.Count
                    });

            var odbcParameters =
                parameterWaardenMetId.Select(
                    a =>
                    new OdbcParameter("@p" + a.id, a.parameterWaarde));

            foreach (var odbcParameter in odbcParameters)
            {
                command.Parameters.Add(odbcParameter);
            }
        }
    }
}

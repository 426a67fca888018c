/*
 * One side-menu entry: IdMenu selects one of the six destinations in Type, shown with an icon and
 * a text.
 */
namespace HoraDoEnem.Models
{
    public class ItemMenu
    {
        public enum Type
        {
            CalendarioAgenda,
            FichaDesempenho,
            Noticias,
            DueloEnem,
            HoraDoEnemNaTV,
            PoliticaDePrivacidade
        }

        public Type IdMenu { get; set; }
        public string Icon { get; set; }
        public string Texto { get; set; }
    }
}

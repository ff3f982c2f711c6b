/*
 * Plain record of an operator's account, names, password and token as strings.
 */
namespace COM.Model
{
    public class Operator
    {
        public string Account { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }
    }
}

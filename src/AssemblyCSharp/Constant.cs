// App42 sample settings: the keys UploadTest builds its ServiceAPI with (placeholders).
namespace AssemblyCSharp
{
    public class Constant
    {
        public string apiKey = "YOUR_API_KEY";
        public string secretKey = "YOUR_SECRET_KEY";
    }
}

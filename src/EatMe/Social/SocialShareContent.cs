/*
 * Plain share data; the dialog sends Message and Url joined by one space.
 */
namespace EatMe.Social
{
    public class SocialShareContent
    {
        public string Message;
        public string Url;
        public string ImageUrl;
    }
}

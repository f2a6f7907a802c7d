/*
 * Pairs a resource path with its asynchronous load request.
 */
using UnityEngine;


namespace EatMe.Skills
{
    public class SkillPrefabs
    {
        public string resourcePath;
        public ResourceRequest request;
    }
}

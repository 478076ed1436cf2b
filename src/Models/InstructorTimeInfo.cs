namespace ZendaDex.Core.Models.RestResponseModel.GenericModels.RestResponseModels
{
    /// <summary>
    /// Time information sent with an instructor's schedule.
    /// </summary>
    public class InstructorTimeInfo
    {
    }
}

/*
 * Serializable form of a FluentResults outcome: the success flag and each error's message. The
 * typed extension also copies the value. When the result failed it copies the default instead,
 * since ValueOrDefault does not throw on failure as Value does.
 */
using System.Collections.Generic;
using System.Linq;
using FluentResults;

namespace gardenor.lims.questionnaire;

public class ResultDto
{
    public bool IsSuccess { get; set; }
    public List<string> Errors { get; set; } = new();
}

public class ResultDto<T> : ResultDto
{
    public T Value { get; set; }
}

public static class ResultDtoExtensions
{
    public static ResultDto ToResultDto(this Result result)
    {
        return new ResultDto { IsSuccess = result.IsSuccess, Errors = result.Errors.Select(x => x.Message).ToList() };
    }

    public static ResultDto<T> ToResultDto<T>(this Result<T> result)
    {
        return new ResultDto<T> { IsSuccess = result.IsSuccess, Errors = result.Errors.Select(x => x.Message).ToList(), Value = result.ValueOrDefault };
    }
}

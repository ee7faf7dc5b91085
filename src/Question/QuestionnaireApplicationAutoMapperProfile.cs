using System;
using AutoMapper;
using gardenor.lims.questionnaire.PagedResultToSelectTwo;
using gardenor.lims.questionnaire.Question;
using gardenor.lims.questionnaire.SurveyQuestion;

namespace gardenor.lims.Question
{
    public class questionnaireApplicationAutoMapperProfile : Profile
    {
        public questionnaireApplicationAutoMapperProfile()
        {
            // This member configuration sets nothing, so Options is still mapped by name from the
            // entity.
            CreateMap<SurveyQuestionEntity, SurveyQuestionDto>()
              .ForMember(x => x.Options, map => map.ToString());

            // Select2 items show the question's Name as their text.
            CreateMap<SurveyQuestionEntity, SelectTwoDto<Guid>>()
                .ForMember(dest => dest.Text, src => src.MapFrom(src => src.Name));
        }
    }
}

// Makes the name APIResponseModel mean this namespace in every file of the app.
// NexusModule/NexusRedemption/Model/GetNexusDataResponceModel.cs writes
// "APIResponseModel.ErrorResponse" with only "using NorteZa.Services.NetworkServices;", which
// imports types but not nested namespaces, and a class of that name cannot sit beside the
// namespace NorteZa.Services.NetworkServices.APIResponseModel. Files inside
// NorteZa.Services.NetworkServices still find the namespace itself first.
global using APIResponseModel = NorteZa.Services.NetworkServices.APIResponseModel;
